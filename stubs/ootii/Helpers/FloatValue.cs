// Stand-in for ootii FloatValue: a value with its trend, real: Value is the last sample set, Average the mean of the last
// ten, and Replace overwrites the last sample.
namespace com.ootii.Helpers
{
    public class FloatValue
    {
        readonly float[] mSamples = new float[10];
        int mCount;
        int mLast;

        public float Value
        {
            get { return mCount == 0 ? 0f : mSamples[mLast]; }
            set
            {
                mLast = mCount == 0 ? 0 : (mLast + 1) % mSamples.Length;
                mSamples[mLast] = value;
                if (mCount < mSamples.Length) mCount++;
            }
        }

        public float Average
        {
            get
            {
                if (mCount == 0) return 0f;
                float lSum = 0f;
                for (int i = 0; i < mCount; i++) lSum += mSamples[i];
                return lSum / mCount;
            }
        }

        public void Replace(float rValue)
        {
            if (mCount == 0) Value = rValue;
            else mSamples[mLast] = rValue;
        }
    }
}
