/*
 * Connects the sibling Objective's C# events to inspector UnityEvents, subscribing in OnEnable and
 * unsubscribing in OnDisable. It does nothing if the same GameObject has no Objective. The
 * completion action fires on both success and failure, except in one scene, picked by name, where
 * it fires only on success.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectiveEvent : MonoBehaviour
{
    private Objective objective;
    public UnityEvent OnObjectiveCompletedAction;
    public UnityEvent OnObjectiveBeganAction;

    void OnEnable()
    {
        objective = GetComponent<Objective>();

        if (objective == null)
            return;

        objective.OnObjectiveCompleted += HandleOnObjectiveCompleted;
        objective.OnObjectiveBegan += HandleOnObjectiveBegan;
    }

    void OnDisable()
    {
        if (objective != null)
        {
            objective.OnObjectiveCompleted -= HandleOnObjectiveCompleted;
            objective.OnObjectiveBegan -= HandleOnObjectiveBegan;
        }
    }

    private void HandleOnObjectiveCompleted(bool state)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Xetril_3_4")
            OnObjectiveCompletedAction.Invoke();
        else
        {
            if (state)
                OnObjectiveCompletedAction.Invoke();
        }
    }

    private void HandleOnObjectiveBegan(Objective objective)
    {
        OnObjectiveBeganAction.Invoke();
    }
}
