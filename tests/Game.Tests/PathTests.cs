/*
 * Checks how rovers move on the path networks of planet index 3. This covers spawn points feeding
 * Pathway components, rovers following Bezier segments, choices at forks and dead ends, and
 * meetings with rovers or an enemy under the path's avoidBehavior. It also covers a rover jumping
 * between paths once a building falls. Enter loads mission 0 or 1 of that planet. QuietPatrol
 * stops Patrol's coroutines so that Plug can place rovers at chosen segments and progress without
 * new spawns. Waypoint reads a node's main position from the path asset, which the distance
 * asserts use as their reference.
 */
using System.Linq;
using PlanetWars.Enemies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The path networks (DATA/PATHS): in Vesper 2 rovers patrol a road that forks into two dead
    /// ends (Patrol), and a supply rover waits for the plant, then jumps to the depot road (Supply,
    /// Depot), whose end calls a turret in; in Vesper 1 the convoy's truck drives the Road to its end.
    /// </summary>
    public class PathTests : EngineTest
    {
        static void Enter(int mission)
        {
            StartGame(false);
            LoadMission(3, mission);
        }

        static Pathway Path(string name)
        {
            return Host.Program.Find(name, false).GetComponent<Pathway>();
        }

        /// <summary>
        /// Vesper 2's Patrol with its spawn point stopped, for rovers that a test plugs in.
        /// </summary>
        static Pathway QuietPatrol()
        {
            Enter(1);
            Pathway patrol = Path("Patrol");
            patrol.StopAllCoroutines();
            return patrol;
        }

        static MoveOnPath Plug(Pathway path, int from, int to, float progress, bool forward)
        {
            // Places a new Rover on segment from→to at the given progress, heading forward or
            // backward. The other arguments are the same in every test, so Plug(patrol, 0, 1,
            // 0.95f, true) starts near the end of segment 0-1.
            GameObject rover = Object.Instantiate(Resources.Load<GameObject>("Enemies/Rover"));
            path.RePluggObject(rover, progress, from, to, 20, false, ERotationAxis.Y,
                forward ? EStartDirection.START_DIRECTION_FORWARD : EStartDirection.START_DIRECTION_BACKWARD, 1, 0, 0);
            return rover.GetComponent<MoveOnPath>();
        }

        static Vector3 Waypoint(Pathway path, int index)
        {
            return path.pd_asset.pathPositions[index].positions.mainPosition;
        }

        [Fact]
        public void SpawnPointsPutRoversOnTheirPathsEntryByEntryWhileFewerThanTheLimitAndAOneTimePointOnce()
        {
            Enter(1);
            Pathway patrol = Path("Patrol"), supply = Path("Supply");
            Assert.Empty(patrol.pluggedObjects);
            Do("run 1");
            Assert.Equal("Rover(Clone)", patrol.pluggedObjects.Single().name);
            Assert.Single(supply.pluggedObjects);
            // One second after load a single rover is on Patrol, within 12 units of waypoint 0.
            Assert.InRange(Vector3.Distance(patrol.pluggedObjects[0].transform.position, Waypoint(patrol, 0)), 0, 12);
            Do("run 2");
            // speed holds one value per plugged rover, in spawn order: 20, then 15.
            Assert.Equal(new float[] { 20, 15 }, patrol.speed);
            Do("run 8");
            Assert.Equal(2, patrol.pluggedObjects.Count);
            // Patrol reaches two rovers while Supply stays at one, since its point spawns only
            // once.
            Assert.Single(supply.pluggedObjects);
        }

        [Fact]
        public void ADestroyedRoverLeavesItsPathAndTheSpawnPointCyclesBackToItsFirstEntry()
        {
            Enter(1);
            Do("run 3");
            Pathway patrol = Path("Patrol");
            MoveOnPath first = patrol.pluggedPaths[0], second = patrol.pluggedPaths[1];
            first.GetComponent<DestructibleObject>().TakeDamage(1000);
            Do("run 0.1");
            Assert.Same(second.gameObject, patrol.pluggedObjects.Single());
            // After the removal the survivor's arrayNumber shifts to 0, and the speed and traffic
            // lists shrink to match.
            Assert.Equal(0, second.arrayNumber);
            Assert.Equal(new float[] { 15 }, patrol.speed);
            Assert.Equal(1, patrol.trafficOnRoute.Sum(route => route.objects.Count));
            Do("run 4");
            // The next spawn has speed 20 again, which shows the point has gone back to its first
            // entry.
            Assert.Equal(new float[] { 15, 20 }, patrol.speed);
        }

        [Fact]
        public void ASpawnPointOfAnInactivePathWaitsAndSpawnsOnceThePathIsActive()
        {
            Pathway patrol = QuietPatrol();
            foreach (GameObject rover in patrol.pluggedObjects.ToList())
                rover.GetComponent<DestructibleObject>().TakeDamage(1000);
            patrol.isActive = false;
            // SendMessage calls the method by the name given, as the component spells it, to
            // restart spawning after QuietPatrol stopped it.
            patrol.SendMessage("IntitializeSpawnPoints");
            Do("run 3");
            Assert.Empty(patrol.pluggedObjects);
            patrol.isActive = true;
            Do("run 2");
            Assert.Single(patrol.pluggedObjects);
        }

        [Fact]
        public void RoversFollowTheCurvesAtTheirSteadySpeed()
        {
            Enter(1);
            Do("run 2");
            MoveOnPath rover = Path("Patrol").pluggedPaths[0];
            Vector3 at = rover.transform.position;
            Do("run 1");
            // At speed 20, one second covers 18 to 22 units, and x stays at -200 on the first
            // straight.
            Assert.InRange(Vector3.Distance(at, rover.transform.position), 18, 22);
            Assert.Equal(-200, rover.transform.position.x, 1);
            Do("run 5");
            Assert.Equal(1, rover.currWaypoint);
            at = rover.transform.position;
            Do("run 1");
            Assert.InRange(Vector3.Distance(at, rover.transform.position), 18, 22);
            // These four control points describe the curve the rover is on; at currProgress it
            // must be within 6 units of the curve.
            Vector3 onCurve = Bezier.GetPointAtTime(new Vector3(-200, 0, 200), new Vector3(-270, 0, 300), new Vector3(-200, 0, 240), new Vector3(-255, 0, 280), rover.currProgress);
            Assert.InRange(Vector3.Distance(onCurve, rover.transform.position), 0, 6);
            // A dot product above 0.9 of the distance moved means facing within about 26° of the
            // direction of motion.
            Assert.True(Vector3.Dot(rover.transform.forward, rover.transform.position - at) > 0.9f * Vector3.Distance(at, rover.transform.position));
        }

        [Fact]
        public void AtAForkARoverTakesTheRouteWithFewestRoversThenWithFewestComingTowardIt()
        {
            Pathway patrol = QuietPatrol();
            Plug(patrol, 2, 1, 0.2f, false);
            MoveOnPath first = Plug(patrol, 0, 1, 0.95f, true);
            Do("run 1.5");
            // Branch 1-2 already holds a rover, so the first rover takes 1→3.
            Assert.Equal(new[] { 1, 3 }, new[] { first.currWaypoint, first.nextWaypoint });

            // One rover on each branch now, the one on 1-2 coming toward the fork.
            MoveOnPath second = Plug(patrol, 0, 1, 0.95f, true);
            Do("run 0.5");
            // Each branch now holds one rover, so the tie is broken by the rover coming toward the
            // fork, and 1→3 is chosen again.
            Assert.Equal(new[] { 1, 3 }, new[] { second.currWaypoint, second.nextWaypoint });
        }

        [Fact]
        public void AtADeadEndARoverTurnsAroundUnlessThePathSaysStop()
        {
            Pathway patrol = QuietPatrol();
            MoveOnPath rover = Plug(patrol, 1, 2, 0.9f, true);
            Do("run 2.5");
            // At the dead end of waypoint 2 the rover reverses: forwardDirection becomes false and
            // it heads 2→1, ending 15 to 40 units back.
            Assert.False(rover.forwardDirection);
            Assert.Equal(new[] { 2, 1 }, new[] { rover.currWaypoint, rover.nextWaypoint });
            Assert.InRange(Vector3.Distance(rover.transform.position, Waypoint(patrol, 2)), 15, 40);

            patrol.avoidBehavior = ECollisionBehavior.COLLISION_BEHAVIOR_STOP;
            MoveOnPath stopping = Plug(patrol, 1, 3, 0.9f, true);
            Do("run 3");
            // With STOP set, a rover sent toward 3 halts within 6 units of it, finished and still
            // facing forward.
            Assert.True(stopping.finished && stopping.forwardDirection);
            Assert.InRange(Vector3.Distance(stopping.transform.position, Waypoint(patrol, 3)), 0, 6);
        }

        [Fact]
        public void RoversMeetingOnASegmentBothTurnAroundOrBothHaltWhenThePathSaysStop()
        {
            Pathway patrol = QuietPatrol();
            MoveOnPath up = Plug(patrol, 0, 1, 0.1f, true), down = Plug(patrol, 1, 0, 0.3f, false);
            Do("run 3");
            // Under the default behavior both rovers reverse, then move more than 30 units further
            // apart in one second.
            Assert.False(up.forwardDirection);
            Assert.True(down.forwardDirection);
            float apart = Vector3.Distance(up.transform.position, down.transform.position);
            Do("run 1");
            Assert.True(Vector3.Distance(up.transform.position, down.transform.position) > apart + 30);

            Object.Destroy(up.gameObject);
            Object.Destroy(down.gameObject);
            patrol.avoidBehavior = ECollisionBehavior.COLLISION_BEHAVIOR_STOP;
            up = Plug(patrol, 0, 1, 0.1f, true);
            down = Plug(patrol, 1, 0, 0.3f, false);
            Do("run 3");
            Vector3[] at = { up.transform.position, down.transform.position };
            Do("run 2");
            // With STOP, both positions stay exactly the same for 2 s and neither direction
            // changes.
            Assert.Equal(at, new[] { up.transform.position, down.transform.position });
            Assert.True(up.forwardDirection && !down.forwardDirection);
        }

        [Fact]
        public void WhenThePathSaysStopARoverWaitsAtAnEnemyInItsWayAndMovesOnOnceItIsGone()
        {
            Pathway patrol = QuietPatrol();
            patrol.avoidBehavior = ECollisionBehavior.COLLISION_BEHAVIOR_STOP;
            MoveOnPath rover = Plug(patrol, 0, 1, 0.1f, true);
            // A 10×10×4 Enemy-tagged box sits at (-200, 2, 110), on the straight the rover drives
            // along x = -200.
            var tank = new GameObject("Tank", typeof(BoxCollider)) { tag = "Enemy" };
            tank.GetComponent<BoxCollider>().size = new Vector3(10, 10, 4);
            tank.transform.position = new Vector3(-200, 2, 110);
            Do("run 3");
            Vector3 at = rover.transform.position;
            Do("run 1");
            Assert.Equal(at, rover.transform.position);

            // Moving the box to x = 0 clears the road, and the rover then gains 10 to 30 units in
            // z within a second.
            tank.transform.position = new Vector3(0, 2, 110);
            Do("run 1");
            Assert.InRange(rover.transform.position.z - at.z, 10, 30);
        }

        [Fact]
        public void TheSupplyRoverPausesUntilThePlantFallsThenJumpsToTheDepotRoadWhoseStopCallsTheTurretIn()
        {
            Enter(1);
            Do("run 6");
            Pathway supply = Path("Supply"), depot = Path("Depot");
            MoveOnPath rover = supply.pluggedPaths.Single();
            Vector3 at = rover.transform.position;
            Do("run 3");
            // The supply rover has stopped at waypoint 1 and has not moved over 3 s.
            Assert.True(rover.isPaused);
            Assert.Equal(at, rover.transform.position);
            Assert.InRange(Vector3.Distance(at, Waypoint(supply, 1)), 0, 6);

            GameObject.Find("Reactor").GetComponent<DestructibleObject>().TakeDamage(1000);
            Do("run 6");
            Assert.Empty(supply.pluggedObjects);
            GameObject jumped = depot.pluggedObjects.Single();
            // The jumped rover's listener holds a single waypoint action, STOP.
            Assert.Equal(EMoveActionExecute.STOP, jumped.GetComponent<MoveActionListener>().waypointsArray.Single().moveActionExecute);
            Assert.Null(GameObject.Find("Turret(Clone)"));
            Do("run 5");
            Assert.True(jumped.GetComponent<MoveActionListener>().stoped);
            Assert.InRange(Vector3.Distance(jumped.transform.position, Waypoint(depot, 1)), 0, 6);
            // The turret appears only after the rover has stopped at the depot's waypoint 1.
            Assert.NotNull(GameObject.Find("Turret(Clone)"));
        }

        [Fact]
        public void TheConvoyIsDoneWhenItsTruckReachesTheRoadsEnd()
        {
            Enter(0);
            Objective convoy = GameObject.Find("Convoy").GetComponent<Objective>();
            Do("run 20");
            Assert.True(convoy.isActive);
            Do("run 10");
            Assert.True(convoy.isCompleted);
            Assert.True(GameObject.Find("Landing").GetComponent<Objective>().isActive);
            // The convoy is still active at 20 s and complete by 30 s, with the truck within 6
            // units of the Road's waypoint 2 and Landing next.
            Assert.InRange(Vector3.Distance(GameObject.Find("Truck").transform.position, Waypoint(Path("Road"), 2)), 0, 6);
        }
    }
}
