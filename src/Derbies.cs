/*
 * Drives a debris object. Awake gathers every child that has a Rigidbody, moves those children and
 * the root to layer 9, and gives each one an explosion impulse. After lifeTime seconds, Start
 * launches FadeOut. FadeOut fades the materials that use the legacy transparent vertex-lit shader
 * over fadeTime, then destroys the whole object. The material getter depends on objectsToDestroy
 * having been filled by FindObjects. If it is still null, the getter calls FindObjects again,
 * which also applies the impulse again.
 */
using System.Collections;
using UnityEngine;

public class Derbies : MonoBehaviour {
    [SerializeField] public float lifeTime = 2, fadeTime = 2;

    [Header("AUDIO")]
    public string explosionSound;

    public float explosionForce = 100;
    [Header("EXPLOSION")]
    public Vector3 explosionLocalPosition;
    public float explosionRadius = 70;
    public float upwardsModifier = 10;

    private bool isFadedDown;
    private GameObject[] objectsToDestroy;

    private Material[] GetDerbiesMaterials {
        get {
            if(objectsToDestroy == null) {
                FindObjects();
            }

            if(objectsToDestroy == null) {
                return null;
            }

            var meshRenderers = GetDerbiesMeshRenderers;
            Material[] allMaterial = new Material[meshRenderers.Length];
            for(int i = 0; i < meshRenderers.Length; i++) {
                // Renderer.material hands back a per-renderer instance, so fading one piece does
                // not change the shared material asset.
                allMaterial[i] = meshRenderers[i].material;
            }
            return allMaterial;
        }
    }

    void Awake() {
        FindObjects();
        gameObject.layer = 9;
    }

    void FindObjects() {
        var rigids = GetComponentsInChildren<Rigidbody>();
        objectsToDestroy = new GameObject[rigids.Length];

        for(int i = 0; i < rigids.Length; i++) {
            objectsToDestroy[i] = rigids[i].gameObject;
            objectsToDestroy[i].layer = 9;

            AddExlosionForce(rigids[i]);
        }
    }

    void AddExlosionForce(Rigidbody rigid) {
        // The force is multiplied by 100, so the default explosionForce of 100 gives an impulse of
        // 10000. The centre is explosionLocalPosition added to this object's position along world
        // axes; it is not rotated with the object.
        rigid.AddExplosionForce(explosionForce * 100, transform.position + explosionLocalPosition
                , explosionRadius, upwardsModifier, ForceMode.Impulse);
    }

    void OnDrawGizmosSelected() {
    }

    private MeshRenderer[] GetDerbiesMeshRenderers {
        get {
            MeshRenderer[] allMeshRenderers = new MeshRenderer[objectsToDestroy.Length];
            for(int i = 0; i < objectsToDestroy.Length; i++) {
                MeshRenderer mr = objectsToDestroy[i].GetComponent<MeshRenderer>();
                allMeshRenderers[i] = mr;
            }
            return allMeshRenderers;
        }
    }

    IEnumerator Start() {
        // This delay comes before the fade starts, so the debris exists for roughly lifeTime +
        // fadeTime seconds.
        yield return new WaitForSeconds(lifeTime);
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut() {
        var materials = GetDerbiesMaterials;
        if(materials == null) {
            yield break;
        }

        float currTime = 0;
        while(currTime <= fadeTime) {
            currTime += Time.deltaTime;
            foreach(Material m in materials) {
                // Only materials using this exact shader are faded. All others keep their colour
                // until the object is destroyed.
                if(m.shader.name == "Legacy Shaders/Transparent/VertexLit") {
                    Color tempColor = m.color;
                    m.color = new Color(tempColor.r, tempColor.g, tempColor.b,
                                                    1f - (currTime / fadeTime));
                }
            }

            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        // Destroying the root removes every debris piece with it.
        DestroyDerbies();
    }

    void DestroyDerbies() {
        Destroy(gameObject);
    }
}
