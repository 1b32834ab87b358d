// Stand-in for Anti-Cheat Toolkit's ObscuredFloat: a float kept as it is, converting to and from float.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredFloat
    {
        /// <summary>
        /// The value is stored plainly here, while Anti-Cheat Toolkit's ObscuredFloat keeps it
        /// encrypted in memory.
        /// </summary>
        float value;

        ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public string ToString(string format)
        {
            return value.ToString(format);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat && ((ObscuredFloat)obj).value.Equals(value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
