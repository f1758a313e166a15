// Stand-in for CodeStage.AntiCheat: obscured values keep the value hidden in memory (xor with a
// random key per instance) and convert implicitly; ToString shows the plain value.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        static readonly System.Random Keys = new System.Random();
        int _key, _hidden;
        ObscuredInt(int value) { _key = Keys.Next(1, int.MaxValue); _hidden = value ^ _key; }
        int Plain => _hidden ^ _key;
        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.Plain;
        public override string ToString() => Plain.ToString();
        public string ToString(string format) => Plain.ToString(format);
    }

    public struct ObscuredBool
    {
        static readonly System.Random Keys = new System.Random();
        int _key, _hidden;
        ObscuredBool(bool value) { _key = Keys.Next(1, int.MaxValue); _hidden = (value ? 1 : 0) ^ _key; }
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => (value._hidden ^ value._key) == 1;
        public override string ToString() => ((bool)this).ToString();
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    /// <summary>Named by a using only; nothing is detected here.</summary>
    public static class ObscuredCheatingDetector { }
}
