// Stands in for CodeStage Anti-Cheat Toolkit's obscured value types (ObscuredInt, ObscuredByte, ObscuredFloat, ObscuredBool).
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Per-instance keys for the obscured types. A default (all-zero) struct decrypts to the zero value, so
	/// an unassigned field reads 0 / false as the real types do.
	/// </summary>
	internal static class ObscuredKeys
	{
		static readonly Random random = new Random();

		internal static int NextInt()
		{
			lock (random)
			{
				int key;
				do { key = random.Next(int.MinValue, int.MaxValue); } while (key == 0);
				return key;
			}
		}

		internal static byte NextByte()
		{
			lock (random)
			{
				return (byte)random.Next(1, 256);
			}
		}
	}

	/// <summary>An int kept XOR-encrypted in memory with a random per-instance key.</summary>
	[Serializable]
	[JsonConverter(typeof(ObscuredIntJsonConverter))]
	public struct ObscuredInt
	{
		private int currentCryptoKey;
		private int hiddenValue;

		private ObscuredInt(int value)
		{
			currentCryptoKey = ObscuredKeys.NextInt();
			hiddenValue = value ^ currentCryptoKey;
		}

		private int InternalDecrypt()
		{
			return hiddenValue ^ currentCryptoKey;
		}

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.InternalDecrypt(); }

		public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.InternalDecrypt() + 1); }
		public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.InternalDecrypt() - 1); }

		public override string ToString() { return InternalDecrypt().ToString(); }
	}

	/// <summary>A byte kept XOR-encrypted in memory with a random per-instance key.</summary>
	[Serializable]
	[JsonConverter(typeof(ObscuredByteJsonConverter))]
	public struct ObscuredByte
	{
		private byte currentCryptoKey;
		private byte hiddenValue;

		private ObscuredByte(byte value)
		{
			currentCryptoKey = ObscuredKeys.NextByte();
			hiddenValue = (byte)(value ^ currentCryptoKey);
		}

		private byte InternalDecrypt()
		{
			return (byte)(hiddenValue ^ currentCryptoKey);
		}

		public static implicit operator ObscuredByte(byte value) { return new ObscuredByte(value); }
		public static implicit operator byte(ObscuredByte value) { return value.InternalDecrypt(); }

		// Wraps around like byte arithmetic in an unchecked context.
		public static ObscuredByte operator ++(ObscuredByte input) { return new ObscuredByte(unchecked((byte)(input.InternalDecrypt() + 1))); }

		public override string ToString() { return InternalDecrypt().ToString(); }
	}

	/// <summary>A float kept in memory as its bit pattern XOR-encrypted with a random per-instance key.</summary>
	[Serializable]
	[JsonConverter(typeof(ObscuredFloatJsonConverter))]
	public struct ObscuredFloat
	{
		private int currentCryptoKey;
		private int hiddenValue;

		private ObscuredFloat(float value)
		{
			currentCryptoKey = ObscuredKeys.NextInt();
			hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
		}

		private float InternalDecrypt()
		{
			return BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey);
		}

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.InternalDecrypt(); }
	}

	/// <summary>A bool kept in memory as an XOR-encrypted int with a random per-instance key.</summary>
	[Serializable]
	[JsonConverter(typeof(ObscuredBoolJsonConverter))]
	public struct ObscuredBool
	{
		private int currentCryptoKey;
		private int hiddenValue;

		private ObscuredBool(bool value)
		{
			currentCryptoKey = ObscuredKeys.NextInt();
			hiddenValue = (value ? 1 : 0) ^ currentCryptoKey;
		}

		private bool InternalDecrypt()
		{
			return (hiddenValue ^ currentCryptoKey) != 0;
		}

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.InternalDecrypt(); }
	}

	// JSON: an obscured value is written as its plain value and read back into a freshly keyed instance.

	internal sealed class ObscuredIntJsonConverter : JsonConverter<ObscuredInt>
	{
		public override ObscuredInt Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) { return reader.GetInt32(); }
		public override void Write(Utf8JsonWriter writer, ObscuredInt value, JsonSerializerOptions options) { writer.WriteNumberValue((int)value); }
	}

	internal sealed class ObscuredByteJsonConverter : JsonConverter<ObscuredByte>
	{
		public override ObscuredByte Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) { return reader.GetByte(); }
		public override void Write(Utf8JsonWriter writer, ObscuredByte value, JsonSerializerOptions options) { writer.WriteNumberValue((byte)value); }
	}

	internal sealed class ObscuredFloatJsonConverter : JsonConverter<ObscuredFloat>
	{
		public override ObscuredFloat Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) { return reader.GetSingle(); }
		public override void Write(Utf8JsonWriter writer, ObscuredFloat value, JsonSerializerOptions options) { writer.WriteNumberValue((float)value); }
	}

	internal sealed class ObscuredBoolJsonConverter : JsonConverter<ObscuredBool>
	{
		public override ObscuredBool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) { return reader.GetBoolean(); }
		public override void Write(Utf8JsonWriter writer, ObscuredBool value, JsonSerializerOptions options) { writer.WriteBooleanValue((bool)value); }
	}
}
