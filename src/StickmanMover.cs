/*
 * Moves a stickman by physics. walk and stopWalk set the velocity of a child Rigidbody2D and play
 * the matching walk animation. Update copies that body's position onto the stickman's updater each
 * frame while the archer is alive and active, and resetPosition snaps the body back onto the
 * stickman.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StickmanMover : MonoBehaviour
{
    private Rigidbody2D rigidBody;

    public Transform stickman;
    private StickmanUpdater stickmanUpdater;
    bool moving;

    void Awake()
    {
        rigidBody = GetComponentInChildren<Rigidbody2D>();
        // Uses the stickman assigned in the Inspector, so it must be set before Awake runs.
        setMovable(stickman);
    }

    private void setMovable(Transform stickman)
    {
        this.stickman = stickman;
        this.stickmanUpdater = stickman.GetComponentInChildren<StickmanUpdater>();
        resetPosition();
    }

    public void resetPosition()
    {
        if (stickmanUpdater == null)
            return;

        this.rigidBody.transform.position = stickmanUpdater.transform.position;
    }

    public void walk(float speed)
    {
        moving = true;
        rigidBody.velocity = new Vector2(speed, 0);

        // A speed of zero plays the forward animation.
        if (speed >= 0)
            stickmanUpdater.stickman.archer.walkToWard();
        else
            stickmanUpdater.stickman.archer.walkBackWard();
    }

    public void stopWalk()
    {
        moving = false;
        rigidBody.velocity = Vector2.zero;        

        stickmanUpdater.stickman.archer.walkStop();
    }

    void Update()
    {
        // 훈련장 Way1 기준 xscale 이 문제
        if (stickmanUpdater != null && stickmanUpdater.stickman != null && stickmanUpdater.stickman.archer.alive
            && stickmanUpdater.gameObject.activeInHierarchy)
            stickmanUpdater.transform.position = rigidBody.transform.position;
    }

    /// <summary>
    /// Translates this transform along x by speed times the time since the last frame, frame after
    /// frame until the coroutine is stopped.
    /// </summary>
    IEnumerator moveBy(float speed)
    {

        float lastTime = Time.time, currentTime, deltaTime, distance;

        while (true)
        {
            yield return null;

            currentTime = Time.time;
            deltaTime = currentTime - lastTime;

            distance = speed * deltaTime;
            transform.Translate(new Vector3(distance, 0, 0));

            lastTime = Time.time;
        }
    }
}
