using System;

namespace Game {
    
    public class Timer {

        bool started;
        Action onTick;
        int tickCount;
        int interval;

        public bool IsRunning { get { return started; } }
        private void SetRunning (bool value) { started = value; }

        public Timer (int interval, Action onTick = null) {
            this.interval = interval;
            if (onTick != null) {
                this.onTick = onTick;
                Start();
            }
        }
        public Timer (float interval, Action onTick = null) : this((int)interval, onTick) { 
        }

        /// <summary>
        /// Turn this blinker on.
        /// </summary>
        public void Start () {
            SetRunning(true);
        }
        /// <summary>
        /// Turn this blinker off.
        /// </summary>
        public void Stop () {
            SetRunning(false);
            tickCount = 0;
        }
        /// <summary>
        /// Turn off this blinker if it's on, and then turn it on again.
        /// </summary>
        public void Restart () {
            SetRunning(true);
            tickCount = 0;
        }
        /// <summary>
        /// Update this blinker.
        /// </summary>
        public void Tick () {
            if (IsRunning) {
                tickCount++;
                if (tickCount == interval) {
                    if (onTick != null) {
                        tickCount = 0;
                        onTick.Invoke();
                    }else {
                        Stop();
                    }
                }
            }
        }
    }
}
