// Stand-in for Chronos' Clock, GlobalClock and LocalClock (Chronos plug-in): a clock's timeScale
// is its localTimeScale times its parent global clock's timeScale, 0 while paused;
// LerpTimeScale eases localTimeScale to a target over unscaled seconds (setting localTimeScale
// ends it). A LocalClock with no parentKey sits under the global clock of the Timeline on its
// GameObject.
using UnityEngine;

namespace Chronos
{
    public abstract class Clock : MonoBehaviour
    {
        float localScale = 1f;
        public bool paused;
        public string parentKey;
        bool lerping;
        float lerpFrom, lerpTo, lerpDuration, lerpElapsed;

        public float localTimeScale
        {
            get { return localScale; }
            set { localScale = value; lerping = false; }
        }

        public float timeScale
        {
            get
            {
                if (paused) return 0f;
                string key = ParentKey();
                if (string.IsNullOrEmpty(key) || (this is GlobalClock g && g.key == key)) return localScale;
                return localScale * Timekeeper.instance.Clock(key).timeScale;
            }
        }

        internal virtual string ParentKey() { return parentKey; }

        public void LerpTimeScale(float timeScale, float duration, bool steady = false)
        {
            if (duration <= 0f) { localTimeScale = timeScale; return; }
            lerpFrom = localScale; lerpTo = timeScale; lerpDuration = duration; lerpElapsed = 0f;
            lerping = true;
        }

        void Update()
        {
            if (!lerping) return;
            lerpElapsed += Time.unscaledDeltaTime;
            float t = Mathf.Clamp01(lerpElapsed / lerpDuration);
            localScale = Mathf.Lerp(lerpFrom, lerpTo, t);
            if (t >= 1f) lerping = false;
        }
    }

    public class GlobalClock : Clock
    {
        public string key;
    }

    public class LocalClock : Clock
    {
        internal override string ParentKey()
        {
            if (!string.IsNullOrEmpty(parentKey)) return parentKey;
            Timeline timeline = GetComponent<Timeline>();
            return timeline != null ? timeline.globalClockKey : null;
        }
    }
}
