// Stand-in for Anti-Cheat Toolkit's ObscuredInt: an int kept in memory XOR-ed with a per-value random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IFormattable
	{
		static readonly Random keySource = new Random();

		int currentCryptoKey;
		int hiddenValue;

		ObscuredInt(int value)
		{
			lock (keySource) currentCryptoKey = keySource.Next(1, int.MaxValue);
			hiddenValue = value ^ currentCryptoKey;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.hiddenValue ^ value.currentCryptoKey;
		}

		public override string ToString()
		{
			return ((int)this).ToString();
		}

		// string.Format("{0:#,##0}", score) formats the plain value.
		public string ToString(string format, IFormatProvider provider)
		{
			return ((int)this).ToString(format, provider);
		}
	}
}
