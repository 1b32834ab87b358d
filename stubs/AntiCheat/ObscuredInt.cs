// Stand-in for Anti-Cheat Toolkit's ObscuredInt: an int kept as it is, converting to and from int.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int value;

        ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && ((ObscuredInt)obj).value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
