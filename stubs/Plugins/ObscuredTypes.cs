// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types and ObscuredCheatingDetector (plain values with a check copy).
using System;
using System.Threading;

namespace CodeStage.AntiCheat.Detectors
{
	public static class ObscuredCheatingDetector
	{
		static Action callback;
		static int fired;

		public static bool IsRunning { get { return callback != null; } }

		public static void StartDetection(Action detectionCallback)
		{
			callback = detectionCallback;
			fired = 0;
		}

		internal static void Report()
		{
			Action cb = callback;
			if (cb != null && Interlocked.Exchange(ref fired, 1) == 0) cb();
		}
	}
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
	using CodeStage.AntiCheat.Detectors;

	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		/// <summary>
		/// Both fields hold the plain value, where the toolkit keeps it encrypted with a key; a
		/// read reports cheating only when the two copies differ, which only an outside write to
		/// memory can cause.
		/// </summary>
		int value, check;
		ObscuredInt(int v) { value = v; check = v; }
		int Get() { if (value != check) ObscuredCheatingDetector.Report(); return value; }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt o) { return o.Get(); }
		public static ObscuredInt operator ++(ObscuredInt o) { return o.Get() + 1; }
		public static ObscuredInt operator --(ObscuredInt o) { return o.Get() - 1; }
		public bool Equals(ObscuredInt other) { return Get() == other.Get(); }
		public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
		public override int GetHashCode() { return Get().GetHashCode(); }
		public override string ToString() { return Get().ToString(); }
		public string ToString(string format) { return Get().ToString(format); }
	}

	public struct ObscuredFloat : IEquatable<ObscuredFloat>
	{
		float value, check;
		ObscuredFloat(float v) { value = v; check = v; }
		float Get() { if (!value.Equals(check)) ObscuredCheatingDetector.Report(); return value; }
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
		public static implicit operator float(ObscuredFloat o) { return o.Get(); }
		public static ObscuredFloat operator ++(ObscuredFloat o) { return o.Get() + 1; }
		public static ObscuredFloat operator --(ObscuredFloat o) { return o.Get() - 1; }
		public bool Equals(ObscuredFloat other) { return Get().Equals(other.Get()); }
		public override bool Equals(object obj) { return obj is ObscuredFloat o && Equals(o); }
		public override int GetHashCode() { return Get().GetHashCode(); }
		public override string ToString() { return Get().ToString(); }
	}

	public struct ObscuredDouble : IEquatable<ObscuredDouble>
	{
		double value, check;
		ObscuredDouble(double v) { value = v; check = v; }
		double Get() { if (!value.Equals(check)) ObscuredCheatingDetector.Report(); return value; }
		public static implicit operator ObscuredDouble(double v) { return new ObscuredDouble(v); }
		public static implicit operator double(ObscuredDouble o) { return o.Get(); }
		public static ObscuredDouble operator ++(ObscuredDouble o) { return o.Get() + 1; }
		public static ObscuredDouble operator --(ObscuredDouble o) { return o.Get() - 1; }
		public bool Equals(ObscuredDouble other) { return Get().Equals(other.Get()); }
		public override bool Equals(object obj) { return obj is ObscuredDouble o && Equals(o); }
		public override int GetHashCode() { return Get().GetHashCode(); }
		public override string ToString() { return Get().ToString(); }
		public string ToString(string format) { return Get().ToString(format); }
	}

	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		bool value, check;
		ObscuredBool(bool v) { value = v; check = v; }
		bool Get() { if (value != check) ObscuredCheatingDetector.Report(); return value; }
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
		public static implicit operator bool(ObscuredBool o) { return o.Get(); }
		public bool Equals(ObscuredBool other) { return Get() == other.Get(); }
		public override bool Equals(object obj) { return obj is ObscuredBool o && Equals(o); }
		public override int GetHashCode() { return Get().GetHashCode(); }
		public override string ToString() { return Get().ToString(); }
	}

	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		/// <summary>
		/// Strings are likewise kept as two plain copies rather than encrypted characters.
		/// </summary>
		string value, check;
		ObscuredString(string v) { value = v; check = v; }
		string Get() { if (!string.Equals(value, check)) ObscuredCheatingDetector.Report(); return value; }
		public int Length { get { return Get().Length; } }
		public static implicit operator ObscuredString(string v) { return v is null ? null : new ObscuredString(v); }
		public static implicit operator string(ObscuredString o) { return o is null ? null : o.Get(); }
		public static bool operator ==(ObscuredString a, ObscuredString b) { return string.Equals((string)a, (string)b); }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }
		public bool Equals(ObscuredString other) { return this == other; }
		public override bool Equals(object obj) { return obj is ObscuredString o ? this == o : obj is string s && Get() == s; }
		public override int GetHashCode() { return Get().GetHashCode(); }
		public override string ToString() { return Get(); }
	}
}
