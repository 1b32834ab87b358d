using UnityEngine;

namespace ME
{
    public class Window : MonoBehaviour
    {
        private float hideDelay;
        private bool hiding;

        // The window leaves the open list at once; the object goes after delay seconds of real time.
        public void Hide(float delay = 0)
        {
            Windows.Remove(this);
            if (delay <= 0)
            {
                Destroy(gameObject);
                return;
            }
            hideDelay = delay;
            hiding = true;
        }

        void Update()
        {
            if (!hiding)
                return;

            hideDelay -= Time.unscaledDeltaTime;
            if (hideDelay <= 0)
            {
                hiding = false;
                Destroy(gameObject);
            }
        }
    }
}
