using UnityEngine;

/// <summary>
/// The 3D arrow that ObjectiveManager puts in front of the camera to lead to the objectives: it
/// turns to the objective last begun while that one is active, and its model shows only then.
/// </summary>
public class Arrow3D : MonoBehaviour
{
    public GameObject model;

    Objective objective;

    void OnEnable()
    {
        ObjectiveManager.OnObjectiveChanged += HandleOnObjectiveChanged;
    }

    void OnDisable()
    {
        ObjectiveManager.OnObjectiveChanged -= HandleOnObjectiveChanged;
    }

    void HandleOnObjectiveChanged(Objective changed)
    {
        if (changed != null)
            objective = changed;
    }

    void LateUpdate()
    {
        Transform target = null;
        if (objective != null && objective.isActive && !objective.disable_3D_Arrow)
        {
            // The nearest target left, or the objective itself when it has none.
            target = objective.transform;
            float nearest = float.MaxValue;
            foreach (GameObject obj in objective.objects)
            {
                if (obj != null && (obj.transform.position - transform.position).sqrMagnitude < nearest)
                {
                    nearest = (obj.transform.position - transform.position).sqrMagnitude;
                    target = obj.transform;
                }
            }
        }
        model.SetActive(target != null);
        if (target != null)
            transform.LookAt(target);
    }
}
