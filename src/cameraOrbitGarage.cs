/*
 * Orbits the camera around a target from single-finger drags and spins a podium with the
 * horizontal drag. Drags move the yaw x and the pitch y up to twice the limits around the starting
 * angles; after release, HOTween eases any value past a single limit back to that limit over 0.7
 * seconds. Each frame the angles are smoothed, the camera is placed distance behind the target
 * along them, and the podium turns by a decaying velocity. A sharp change in that velocity briefly
 * shifts one side's wheel colliders on the garage car.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class cameraOrbitGarage : MonoBehaviour {
    public Transform target;
    public float distance = 10.0f;
    public float x = 0f;
    public float y = 0f;

    public float xSpeed = 1f;
    public float ySpeed = 1f;
    public float yMinLimit = 10f;
    public float yMaxLimit = 10f;
    public float xMinLimit = 10f;
    public float xMaxLimit = 10f;

    public float smoothTime = 0.3f;

    protected float xSmooth;
    protected float ySmooth;
    protected float xVelocity = 0.0f, yVelocity = 0.0f;
    protected bool started = false;
    protected Vector3 posSmooth = Vector3.zero;
    protected Vector3 posVelocity = Vector3.zero;
    protected float rotateVelocity = 0;

    protected float initX;
    protected float initY;

    /// <summary>
    /// Margins in pixels: x and y are measured from the left and bottom edges, width and height
    /// from the right and top edges; touches inside these margins are ignored.
    /// </summary>
    public Rect touchZoneClamp;

    protected Tweener xTweener;
    protected Tweener yTweener;

    public GameObject podiumCircle;

    protected float lastVelocity = 0;
    protected bool jumped = false;

    // Use this for initialization
    void Start () {
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        initX = x;
        initY = y;
        initCLick();
    }

    protected bool IsWrongZone(Vector2 position) {
        return (!GameSingleton.NGUIGlobalFilter(position) ||
                position.x < touchZoneClamp.x ||
                position.x > Screen.width - touchZoneClamp.width ||
                position.y < touchZoneClamp.y ||
                position.y > Screen.height - touchZoneClamp.height);
    }

    public virtual void LateUpdate() {
        if (target) {
            // A new touch stops the return tweens and rebases the angles on the current transform,
            // so smoothing does not head toward old values.
            if (TouchInput.isTouchDown()) {
                if (xTweener != null) clearXTweener();
                if (yTweener != null) clearYTweener();
                initCLick();
            }

            if (!started) return;

            if (TouchInput.touchCount > 0 && TouchInput.touchCount < 2) {
                Vector2 touch = TouchInput.touches[0].position;
                if (!IsWrongZone(touch)) {
                    Vector2 delta = TouchInput.touches[0].deltaPosition;
                    // The factor 0.02 turns pixels into degrees: a 50 pixel drag with speed 1
                    // turns the camera 1 degree.
                    x += delta.x * xSpeed * 0.02f;
                    y -= delta.y * ySpeed * 0.02f;
                    rotateVelocity += delta.x * Time.deltaTime;

                    // The drag range is twice each limit. With initY 20 and both y limits at 10, y
                    // stays in 0..40 while the finger is held, and after release any value below
                    // 10 or above 30 eases back to that bound.
                    y = Mathf.Clamp(y, initY - yMinLimit * 2, initY + yMaxLimit * 2);
                    x = Mathf.Clamp(x, initX - xMinLimit * 2, initX + xMaxLimit * 2);
                }
            }
            else {
                if (xTweener == null) {
                    // HOTween animates the field by its name, so x and y must stay settable
                    // members with exactly these names.
                    if (x < initX - xMinLimit) xTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("x", initX - xMinLimit).OnComplete(clearXTweener));
                    else if (x > initX + xMaxLimit) xTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("x", initX + xMaxLimit).OnComplete(clearXTweener));
                }
                if (yTweener == null) {
                    if (y < initY - yMinLimit) yTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("y", initY - yMinLimit).OnComplete(clearYTweener));
                    else if (y > initY + yMaxLimit) yTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("y", initY + yMaxLimit).OnComplete(clearYTweener));
                }
            }

            // This is the change since the last frame, so the per-frame decay is included. Above
            // 1.5 a hop starts, to the right for positive values and to the left for negative
            // ones; jumped blocks a new hop until the current 0.1 second hop ends.
            var velocity = rotateVelocity - lastVelocity;
            if (!jumped && Mathf.Abs(velocity) > 1.5f) {
                if (velocity > 0) {
                    StartCoroutine(JumpRight(velocity));
                }
                else {
                    StartCoroutine(JumpLeft(velocity));
                }
            }

            // The podium turns by rotateVelocity degrees each frame, opposite to the drag, and the
            // velocity loses 3% per frame.
            podiumCircle.transform.Rotate(0, -rotateVelocity, 0);
            rotateVelocity *= 0.97f;

            xSmooth = Mathf.SmoothDamp(xSmooth, x, ref xVelocity, smoothTime);
            ySmooth = Mathf.SmoothDamp(ySmooth, y, ref yVelocity, smoothTime);

            Quaternion rotation = Quaternion.Euler(ySmooth, xSmooth, 0);

            posSmooth = target.position;

            transform.rotation = rotation;
            // Offsetting along the rotated back axis puts the camera distance units from the
            // target, facing it.
            transform.position = rotation * new Vector3(0.0f, 0.0f, -distance) + posSmooth;

            lastVelocity = rotateVelocity;
        }
    }

    [ContextMenu("jump")]
    public void Jump() {
        StartCoroutine("JumpRight", 0f);
    }

    protected IEnumerator JumpLeft(float strength) {
        var car = GarageCarController.Instance.CarResources.GetComponent<CarControl>();
        // Shifts the wheel collider centers on this side down by jumpStrength for 0.1 seconds,
        // then restores both.
        car.leftWheels[0].center = Vector3.down*car.jumpStrength;
        car.leftWheels[1].center = Vector3.down*car.jumpStrength;
        jumped = true;
        yield return new WaitForSeconds(0.1f);
        car.leftWheels[0].center = Vector3.zero;
        car.leftWheels[1].center = Vector3.zero;
        jumped = false;
        yield return true;
    }

    protected IEnumerator JumpRight(float strength) {
        var car = GarageCarController.Instance.CarResources.GetComponent<CarControl>();
        car.rightWheels[0].center = Vector3.down * car.jumpStrength;
        car.rightWheels[1].center = Vector3.down*car.jumpStrength;
        jumped = true;
        yield return new WaitForSeconds(0.1f);
        car.rightWheels[0].center = Vector3.zero;
        car.rightWheels[1].center = Vector3.zero;
        jumped = false;
        yield return true;
    }

    public void clearXTweener() {
        if (xTweener != null) xTweener.Kill();
        xTweener = null;
    }

    public void clearYTweener() {
        if (yTweener != null) yTweener.Kill();
        yTweener = null;
    }

    protected virtual void initCLick() {
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        xSmooth = x;
        ySmooth = y;
        // The orbit radius is measured from wherever the camera is when touched.
        distance = (transform.position - target.position).magnitude;

        started = true;
    }

    protected static float ClampAngle(float angle, float min, float max) {
        // Wraps by at most one turn before clamping; for example, -370 becomes -10.
        if (angle < -360) angle += 360;
        if (angle > 360) angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
