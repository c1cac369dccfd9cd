/*
 * A serializable inclusive float range [minValue, maxValue] tagged with an integer result. The
 * parameterless constructor leaves all three fields at zero.
 */
namespace Dravotec.AV_Origin
{
    using System;

    [Serializable]
    public class FloatCategory
    {
        public float minValue;
        public float maxValue;
        public int result;

        public FloatCategory()
        {
        }

        public FloatCategory(float minValue, float maxValue, int result)
        {
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.result = result;
        }
    }
}
