/*
 * Maps a float to an integer by scanning an ordered list of FloatCategory ranges.
 */
namespace Dravotec.AV_Origin
{
    using System;

    public class FloatCategoryWrapper
    {
        private readonly FloatCategory[] _categories;

        public FloatCategoryWrapper(params FloatCategory[] categories)
        {
            if (categories == null)
                throw new ArgumentNullException("categories");
            _categories = categories;
        }

        /// <summary>
        /// Bounds are inclusive and the first matching category wins. With [0,1]→0 and [1,2]→1, the
        /// value 1 yields 0. No match, or an empty list, returns false with result -1.
        /// </summary>
        public bool GetResult(float value, out int result)
        {
            for (var i = 0; i < _categories.Length; i++)
            {
                if (value >= _categories[i].minValue && value <= _categories[i].maxValue)
                {
                    result = _categories[i].result;
                    return true;
                }
            }

            result = -1;
            return false;
        }
    }
}
