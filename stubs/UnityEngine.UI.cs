// A stand-in for the Unity engine's UI package, not that product: the slider and layout group
// that the game's scripts use, with nothing drawn.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float minValue;
        public float maxValue = 1;
        private float current;

        // Clamped to minValue..maxValue.
        public float value
        {
            get => current;
            set => current = System.Math.Clamp(value, minValue, maxValue);
        }

        // The value as a fraction of the range.
        public float normalizedValue
        {
            get => (current - minValue) / (maxValue - minValue);
            set => this.value = minValue + value * (maxValue - minValue);
        }
    }

    // Its children are the row's items.
    public class HorizontalLayoutGroup : Component
    {
    }
}
