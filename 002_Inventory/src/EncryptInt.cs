/*
 * Keeps an int and a float in memory only in XOR-masked form, with keys taken from the clock at
 * construction; each Value property masks on set and unmasks on get.
 */
using System;

// 加密 int
public class EncryptInt
{
	int _value;
	/// <summary>
	/// Both constructors replace this with a clock-based key.
	/// </summary>
	int _key = 0x12345678;

	public EncryptInt()
	{
		_key = (int)System.DateTime.Now.Ticks;
		Value = 0;
	}

	public EncryptInt(int i)
	{
		_key = (int)System.DateTime.Now.Ticks;
		Value = i;
	}

	public int Value
	{
		get
		{
			return Decrypt();
		}
		set
		{
			Encrypt(value);
		}
	}

	int Decrypt()
	{
		return _value ^ _key;
	}

	void Encrypt(int val)
	{
		_value = val ^ _key;
	}
}

// 加密 float
public class EncryptFloat
{
	byte[] _key;
	byte[] _value;
	byte[] _tempValue;

	public EncryptFloat()
	{
		_key = BitConverter.GetBytes(System.DateTime.Now.Ticks);
		_tempValue= BitConverter.GetBytes(System.DateTime.Now.Ticks);
		Value = 0f;
	}

	public float Value
	{
		get
		{
			return Decrypt();
		}
		set
		{
			Encrypt(value);
		}
	}

	float Decrypt()
	{
		for(int i=0; i<_value.Length; ++i)
		{
			_tempValue[i] = (byte)(_value[i] ^ _key[i]);
		}
		// A float is four bytes, so only the first four bytes of the eight-byte key and buffer are
		// used.
		return BitConverter.ToSingle(_tempValue, 0);
	}

	void Encrypt(float val)
	{
		_value = BitConverter.GetBytes(val);
		for(int i=0; i<_value.Length; ++i)
		{
			_value[i] = (byte)(_value[i] ^ _key[i]);
		}
	}
}
