/*
 * Variant of the garage orbit camera that lets the horizontal orbit run freely: x is never clamped
 * or eased back, and the podium is not turned. While dragging, the pitch is held between half the
 * lower limit below the start and twice the upper limit above it, with the same easing on release
 * as the base camera. initCLick here keeps the distance set on the component instead of measuring
 * it.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class cameraOrbitGarage_360 : cameraOrbitGarage {
    // Use this for initialization
    void Start() {
        // initX and initY are set only here, and initCLick never changes them, so they stay the
        // fixed centers of the limits.
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        initX = x;
        initY = y;
        initCLick();
    }

    public override void LateUpdate() {
        if (target) {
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
                    x += delta.x * xSpeed * 0.02f;
                    y -= delta.y * ySpeed * 0.02f;
                    rotateVelocity += delta.x * Time.deltaTime;

                    // With initY 20 and both limits at 10, y stays in 15..40 while held, and after
                    // release values above 30 ease back to 30.
                    y = Mathf.Clamp(y, initY - yMinLimit / 2, initY + yMaxLimit * 2);
                }
            }
            else {
                if (yTweener == null) {
                    if (y < initY - yMinLimit) yTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("y", initY - yMinLimit).OnComplete(clearYTweener));
                    else if (y > initY + yMaxLimit) yTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("y", initY + yMaxLimit).OnComplete(clearYTweener));
                }
            }

            // rotateVelocity is used here only to drive the hop check.
            var velocity = rotateVelocity - lastVelocity;
            if (!jumped && Mathf.Abs(velocity) > 1.5f) {
                if (velocity > 0) {
                    StartCoroutine(JumpRight(velocity));
                }
                else {
                    StartCoroutine(JumpLeft(velocity));
                }
            }
            rotateVelocity *= 0.97f;

            xSmooth = Mathf.SmoothDamp(xSmooth, x, ref xVelocity, smoothTime);
            ySmooth = Mathf.SmoothDamp(ySmooth, y, ref yVelocity, smoothTime);

            Quaternion rotation = Quaternion.Euler(ySmooth, xSmooth, 0);

            posSmooth = target.position;

            transform.rotation = rotation;
            transform.position = rotation * new Vector3(0.0f, 0.0f, -distance) + posSmooth;

            lastVelocity = rotateVelocity;
        }
    }

    protected override void initCLick() {
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        xSmooth = x;
        ySmooth = y;

        started = true;
    }
}
