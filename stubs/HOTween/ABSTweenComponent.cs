// Stand-in for HOTween's ABSTweenComponent: time scale and Kill shared by tweens.
namespace Holoville.HOTween
{
    public abstract class ABSTweenComponent
    {
        protected bool killed;

        public float timeScale { get; set; } = 1f;

        public void Kill()
        {
            killed = true;
        }
    }
}
