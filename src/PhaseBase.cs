/*
 * Drives one game phase through hook methods: Start finds the GameController's GameBase, runs
 * _Start, then launches the Main coroutine; each frame, once the shared PhaseTime reaches zero,
 * the _End hook runs before GameBase is notified.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhaseBase : MonoBehaviour
{

    [SerializeField] float timer;

    void Start()
    {
        // Start needs a scene object named GameController; otherwise this line throws.
        Gamebase=GameObject.Find("GameController").GetComponent<GameBase>();
        _Start();
        StartCoroutine("Main");
    }
    protected virtual void _Start()
    {
    }

    void Update()
    {
        // Mirrored into the serialized field only for viewing; nothing reads timer.
        timer = Gamebase.PhaseTime;
        // Checked every frame; OnEndPhase sets PhaseTime back, so End runs once per phase.
        if (Gamebase.PhaseTime <= 0)
        {
            End();
            Gamebase.OnEndPhase();
        }
        _Update();
    }

    protected virtual void _Update()
    {
    }

    protected virtual IEnumerator Main()
    {
        yield return true;
    }

    public void End()
    {
        _End();
    }
    protected virtual void _End()
    {
    }

    private GameBase Gamebase;
    protected GameBase.Environments env;
    protected void ApplyEnvironment(GameBase.Environments env, float time = 1)
    {

        Gamebase.ChangeEnvironment(env, time);
    }
}
