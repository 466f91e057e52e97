/*
 * Converts values to and from a tagged binary format: every value is preceded by a one-byte type
 * tag, and numeric payloads are stored little-endian whatever the host's byte order. The array
 * overloads write into a caller-sized buffer at offset and return the offset just past what they
 * wrote, so calls are chained by feeding each result into the next call. The matching decoders
 * check the tag, throw with the position when it differs, and return the next offset. Byte arrays
 * and string lists store their length as a nested INT_VALUE entry, while BinaryWriter and
 * BinaryReader overloads handle single bytes and the two settings enums.
 */
using UnityEngine;
using System;

public class ProjectEncoder {
	/// <summary>
	/// Type tags: a decoder compares the byte at the current position with the tag it expects and
	/// throws otherwise, so values must be read back in exactly the order and type they were
	/// written.
	/// </summary>
	const byte ENUM_VALUE = 0;
	const byte INT_VALUE = 1;
	const byte FLOAT_VALUE = 2;
	const byte STRING_VALUE = 3;
	const byte BOOL_VALUE = 4;
	const byte PLAYER_VALUE = 5;
	const byte LONG_VALUE = 6;
	const byte DOUBLE_VALUE = 7;
	const byte ARRAY_VALUE = 8;
	const byte VECTOR_VALUE = 9;
	const byte COLOR_VALUE = 10;
	const byte ENUM_INT_VALUE = 11;
	const byte BYTE_VALUE = 12;
	const byte LIST_VALUE = 13;
	const byte COLOR32_VALUE = 14;
	const byte LIST_EXT_VALUE = 15;
	const byte ARRAY_INT_VALUE = 16;
	const byte LIST_STRING_VALUE = 17;
	const byte LIST_BYTE_VALUE = 18;
	const byte DICT_VALUE = 19;

	const byte NULL_INSTANCE = 255;
	const byte NOT_NULL_INSTANCE = 1;

	/// <summary>
	/// Writes ENUM_VALUE and then the single value byte, two bytes in all; e.g. e = 3 at offset 10
	/// fills positions 10 and 11 and returns 12.
	/// </summary>
	public static int EncodeEnum (byte e, byte[] buffer, int offset) {
		buffer [offset++] = ENUM_VALUE;

		var bytes = new byte[]{ e };
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	/// <summary>
	/// Accepts only an ENUM_VALUE entry, so an enum written with the int overload, tagged
	/// ENUM_INT_VALUE, makes this throw.
	/// </summary>
	public static int DecodeEnum (out byte i, byte[] buffer, int offset) {
		if (buffer [offset++] != ENUM_VALUE) {
			throw new Exception ("Expected ENUM_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}

		int size = sizeof(byte);
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		i = bytes[0];
		return offset;
	}

	/// <summary>
	/// Int-backed enum form: ENUM_INT_VALUE followed by four little-endian bytes, five in all; e =
	/// 258 writes 11, 2, 1, 0, 0.
	/// </summary>
	public static int EncodeEnum (int e, byte[] buffer, int offset) {
		buffer [offset++] = ENUM_INT_VALUE;

		var bytes = System.BitConverter.GetBytes (e);
		if (!System.BitConverter.IsLittleEndian) {
			System.Array.Reverse (bytes);
		}
		System.Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	public static int DecodeEnum (out int i, byte[] buffer, int offset) {
		if (buffer [offset++] != ENUM_INT_VALUE) {
			throw new Exception ("Expected ENUM_INT_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}

		int size = sizeof(int);
		var bytes = new byte[size];
		System.Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!System.BitConverter.IsLittleEndian) {
			System.Array.Reverse (bytes);
		}
		i = System.BitConverter.ToInt32 (bytes, 0);
		return offset;
	}

	/// <summary>
	/// Stream form of the byte entry: BYTE_VALUE and then the value, the same two bytes the buffer
	/// overload writes.
	/// </summary>
	public static void Encode (byte i, System.IO.BinaryWriter writer) {
		writer.Write (BYTE_VALUE);
		writer.Write (i);
	}

	/// <summary>
	/// On a mismatch the reported position points back at the tag byte just consumed.
	/// </summary>
	public static void Decode (out byte i, System.IO.BinaryReader reader) {
		byte t = reader.ReadByte ();
		if (t != BYTE_VALUE) {
			throw new Exception ("Expected BYTE_VALUE at " + (reader.BaseStream.Position - 1) + " got '" + t + "'");
		}
		i = reader.ReadByte ();
	}

	public static int Encode (byte i, byte[] buffer, int offset) {
		buffer [offset++] = BYTE_VALUE;
		var bytes = new byte[]{ i };
		if (!System.BitConverter.IsLittleEndian) {
			System.Array.Reverse (bytes);
		}
		System.Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	public static int Decode (out byte i, byte[] buffer, int offset) {
		if (buffer [offset++] != BYTE_VALUE) {
			throw new Exception ("Expected BYTE_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(byte);
		var bytes = new byte[size];
		System.Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!System.BitConverter.IsLittleEndian) {
			System.Array.Reverse (bytes);
		}
		i = bytes[0];
		return offset;
	}

	/// <summary>
	/// Writes the tag, an INT_VALUE-tagged length, then the first bytesArrLength bytes of bytes,
	/// which must hold at least that many; for 3 bytes the entry is 1 + 5 + 3 = 9 bytes.
	/// </summary>
	public static int Encode (byte[] bytes, byte[] buffer, int offset, int bytesArrLength) {
		buffer [offset++] = ARRAY_INT_VALUE;
		offset = Encode (bytesArrLength, buffer, offset);
		System.Buffer.BlockCopy (bytes, 0, buffer, offset, bytesArrLength);
		offset += bytesArrLength;
		return offset;
	}

	/// <summary>
	/// Allocates a new array sized by the stored length; a length of 0 gives an empty array, and
	/// the offset then moves only past the tag and the length entry.
	/// </summary>
	public static int Decode (out byte[] bytes, byte[] buffer, int offset) {
		if (buffer [offset++] != ARRAY_INT_VALUE) {
			throw new Exception ("Expected ARRAY_INT_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int len = 0;
		offset = Decode (out len, buffer, offset);
		bytes = new byte[len];
		System.Buffer.BlockCopy (buffer, offset, bytes, 0, len);
		offset += len;
		return offset;
	}

	/// <summary>
	/// Same layout as the allocating decoder, but copies into the caller's array from index 0,
	/// which must already hold at least the stored length; elements past it are left unchanged and
	/// the length itself is not handed back.
	/// </summary>
	public static int DecodeBytes (ref byte[] bytes, byte[] buffer, int offset) {
		if (buffer [offset++] != ARRAY_INT_VALUE) {
			throw new Exception ("Expected ARRAY_INT_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int len = 0;
		offset = Decode (out len, buffer, offset);
		System.Buffer.BlockCopy (buffer, offset, bytes, 0, len);
		offset += len;
		return offset;
	}

	/// <summary>
	/// Nine bytes: LONG_VALUE and the eight little-endian bytes of i.
	/// </summary>
	public static int Encode (long i, byte[] buffer, int offset) {
		buffer [offset++] = LONG_VALUE;
		var bytes = BitConverter.GetBytes (i);
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	public static int Decode (out long i, byte[] buffer, int offset) {
		if (buffer [offset++] != LONG_VALUE) {
			throw new Exception ("Expected LONG_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(long);
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		i = BitConverter.ToInt64 (bytes, 0);
		return	offset;
	}

	/// <summary>
	/// Five bytes: INT_VALUE and four little-endian bytes; e.g. 5 at offset 0 writes 1, 5, 0, 0, 0
	/// and returns 5. This entry also carries the lengths and counts inside byte-array and
	/// string-list entries.
	/// </summary>
	public static int Encode (int i, byte[] buffer, int offset) {
		buffer [offset++] = INT_VALUE;
		var bytes = System.BitConverter.GetBytes (i);
		if (!System.BitConverter.IsLittleEndian) {
			System.Array.Reverse (bytes);
		}
		System.Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	/// <summary>
	/// Reads a BYTE_VALUE entry, as written by Encode(byte), and widens it to int, so the result
	/// lies in 0..255; an INT_VALUE entry makes it throw.
	/// </summary>
	public static int DecodeByte (out int i, byte[] buffer, int offset) {
		if (buffer [offset++] != BYTE_VALUE) {
			throw new Exception ("Expected BYTE_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(byte);
		var bytes = new byte[size];
		System.Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!System.BitConverter.IsLittleEndian) {
			System.Array.Reverse (bytes);
		}
		i = bytes [0];
		return offset;
	}

	/// <summary>
	/// Reads an INT_VALUE entry; the byte-array and string-list decoders call it for their nested
	/// length.
	/// </summary>
	public static int Decode (out int i, byte[] buffer, int offset) {
		if (buffer [offset++] != INT_VALUE) {
			throw new Exception ("Expected INT_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(int);
		var bytes = new byte[size];
		System.Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!System.BitConverter.IsLittleEndian) {
			System.Array.Reverse (bytes);
		}
		i = System.BitConverter.ToInt32 (bytes, 0);
		return offset;
	}

	/// <summary>
	/// Five bytes: FLOAT_VALUE and the four IEEE 754 single-precision bytes in little-endian order.
	/// </summary>
	public static int Encode (float f, byte[] buffer, int offset) {
		buffer [offset++] = FLOAT_VALUE;
		var bytes = BitConverter.GetBytes (f);
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	public static int Decode (out float f, byte[] buffer, int offset) {
		if (buffer [offset++] != FLOAT_VALUE) {
			throw new Exception ("Expected FLOAT_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(float);
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		f = BitConverter.ToSingle (bytes, 0);
		return offset;
	}

/// <summary>
/// Writes a tag byte and the eight bytes of f, nine bytes in all.
/// </summary>
public static int Encode (ulong f, byte[] buffer, int offset) {
		buffer [offset++] = FLOAT_VALUE;
		var bytes = BitConverter.GetBytes (f);
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	public static int Decode (out ulong f, byte[] buffer, int offset) {
		if (buffer [offset++] != FLOAT_VALUE) {
			throw new Exception ("Expected FLOAT_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(ulong);
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		f = BitConverter.ToUInt64 (bytes, 0);
		return offset;
	}

	/// <summary>
	/// Nine bytes: DOUBLE_VALUE and eight little-endian bytes.
	/// </summary>
	public static int Encode (double d, byte[] buffer, int offset) {
		buffer [offset++] = DOUBLE_VALUE;
		var bytes = BitConverter.GetBytes (d);
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	public static int Decode (out double d, byte[] buffer, int offset) {
		if (buffer [offset++] != DOUBLE_VALUE) {
			throw new Exception ("Expected DOUBLE_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(double);
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		d = BitConverter.ToDouble (bytes, 0);
		return offset;
	}

	/// <summary>
	/// Two bytes: BOOL_VALUE and then 1 for true or 0 for false.
	/// </summary>
	public static int Encode (bool b, byte[] buffer, int offset) {
		buffer [offset++] = BOOL_VALUE;
		var bytes = new byte[] { b ? (byte)1 : (byte)0 };
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	/// <summary>
	/// Only a stored 1 gives true; any other byte, not just 0, decodes as false.
	/// </summary>
	public static int Decode (out bool b, byte[] buffer, int offset) {
		if (buffer [offset++] != BOOL_VALUE) {
			throw new Exception ("Expected BOOL_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(bool);
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		b = bytes [0] == 1 ? true : false;
		return offset;
	}

	/// <summary>
	/// Thirteen bytes: VECTOR_VALUE, then x, y and z as four-byte floats in that order, each put
	/// into little-endian order on its own.
	/// </summary>
	public static int Encode (Vector3 vec, byte[] buffer, int offset) {
		buffer [offset++] = VECTOR_VALUE;
		var bytesX = BitConverter.GetBytes (vec.x);
		var bytesY = BitConverter.GetBytes (vec.y);
		var bytesZ = BitConverter.GetBytes (vec.z);
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytesX);
		}
		Buffer.BlockCopy (bytesX, 0, buffer, offset, bytesX.Length);
		offset += bytesX.Length;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytesY);
		}
		Buffer.BlockCopy (bytesY, 0, buffer, offset, bytesY.Length);
		offset += bytesY.Length;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytesZ);
		}
		Buffer.BlockCopy (bytesZ, 0, buffer, offset, bytesZ.Length);
		offset += bytesZ.Length;
		return offset;
	}

	/// <summary>
	/// Reuses one four-byte scratch array for x, y and z; each component is copied in and converted
	/// before the next one overwrites it, so the x, y, z order must match the encoder.
	/// </summary>
	public static int Decode (out Vector3 vec, byte[] buffer, int offset) {
		if (buffer [offset++] != VECTOR_VALUE) {
			throw new Exception ("Expected VECTOR_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		vec = Vector3.zero;
		int size = sizeof(float);
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		vec.x = BitConverter.ToSingle (bytes, 0);
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		vec.y = BitConverter.ToSingle (bytes, 0);
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		vec.z = BitConverter.ToSingle (bytes, 0);
		return offset;
	}

	/// <summary>
	/// Five bytes: COLOR32_VALUE, then r, g, b and a at one byte each, with no byte-order step.
	/// </summary>
	public static int Encode (Color32 col, byte[] buffer, int offset) {
		buffer [offset++] = COLOR32_VALUE;
		var bytes = new byte[] { col.r, 
			col.g,
			col.b,
			col.a
		};
		Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	public static int Decode (out Color32 col, byte[] buffer, int offset) {
		if (buffer [offset++] != COLOR32_VALUE) {
			throw new Exception ("Expected COLOR32_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		col = new Color32 ();
		int size = sizeof(byte) * 4;
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		col.r = bytes [0];
		col.g = bytes [1];
		col.b = bytes [2];
		col.a = bytes [3];
		return offset;
	}

	/// <summary>
	/// Seventeen bytes: COLOR_VALUE, then r, g, b and a as four-byte floats, unlike the Color32
	/// form's single bytes.
	/// </summary>
	public static int Encode (Color col, byte[] buffer, int offset) {
		buffer [offset++] = COLOR_VALUE;
		var rBytes = BitConverter.GetBytes (col.r);
		var gBytes = BitConverter.GetBytes (col.g);
		var bBytes = BitConverter.GetBytes (col.b);
		var aBytes = BitConverter.GetBytes (col.a);
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (rBytes);
		}
		Buffer.BlockCopy (rBytes, 0, buffer, offset, rBytes.Length);
		offset += rBytes.Length;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (gBytes);
		}
		Buffer.BlockCopy (gBytes, 0, buffer, offset, gBytes.Length);
		offset += gBytes.Length;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bBytes);
		}
		Buffer.BlockCopy (bBytes, 0, buffer, offset, bBytes.Length);
		offset += bBytes.Length;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (aBytes);
		}
		Buffer.BlockCopy (aBytes, 0, buffer, offset, aBytes.Length);
		offset += aBytes.Length;
		return offset;
	}

	/// <summary>
	/// Starts from an all-zero Color, and each channel is then assigned from the buffer in r, g, b,
	/// a order.
	/// </summary>
	public static int Decode (out Color col, byte[] buffer, int offset) {
		if (buffer [offset++] != COLOR_VALUE) {
			throw new Exception ("Expected COLOR_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		col = new Color (0f, 0f, 0f, 0f);
		int size = sizeof(float);
		var bytes = new byte[size];
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		col.r = BitConverter.ToSingle (bytes, 0);
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		col.g = BitConverter.ToSingle (bytes, 0);
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		col.b = BitConverter.ToSingle (bytes, 0);
		Buffer.BlockCopy (buffer, offset, bytes, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}
		col.a = BitConverter.ToSingle (bytes, 0);
		return offset;
	}

	/// <summary>
	/// Layout is STRING_VALUE, a raw four-byte little-endian byte count that is not itself an
	/// INT_VALUE entry, then the UTF-8 bytes. The count is of bytes, not characters, so "hé" stores
	/// 3 and takes 1 + 4 + 3 = 8 bytes; a null str throws from the UTF-8 encoder.
	/// </summary>
	public static int Encode (string str, byte[] buffer, int offset) {
		buffer [offset++] = STRING_VALUE;
		var lenBytes = BitConverter.GetBytes (System.Text.Encoding.UTF8.GetByteCount (str));
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (lenBytes);
		}
		var bytes = System.Text.Encoding.UTF8.GetBytes (str);
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (bytes);
		}

		Buffer.BlockCopy (lenBytes, 0, buffer, offset, lenBytes.Length);
		offset += lenBytes.Length;
		Buffer.BlockCopy (bytes, 0, buffer, offset, bytes.Length);
		offset += bytes.Length;
		return offset;
	}

	/// <summary>
	/// Reads the four-byte count and decodes that many UTF-8 bytes; a count of 0 gives an empty
	/// string.
	/// </summary>
	public static int Decode (out string str, byte[] buffer, int offset) {
		if (buffer [offset++] != STRING_VALUE) {
			throw new Exception ("Expected STRING_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(int);
		var b = new byte[size];
		Buffer.BlockCopy (buffer, offset, b, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (b);
		}
		int len = BitConverter.ToInt32 (b, 0);
		str = System.Text.Encoding.UTF8.GetString (buffer, offset, len);
		offset += len;
		return offset;
	}

	/// <summary>
	/// Reads the same layout as the out-parameter string decoder, but returns the string and
	/// advances the caller's offset through ref.
	/// </summary>
	public static string Decode (byte[] buffer, ref int offset) {
		if (buffer [offset++] != STRING_VALUE) {
			throw new Exception ("Expected STRING_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int size = sizeof(int);
		var b = new byte[size];
		Buffer.BlockCopy (buffer, offset, b, 0, size);
		offset += size;
		if (!BitConverter.IsLittleEndian) {
			Array.Reverse (b);
		}
		int len = BitConverter.ToInt32 (b, 0);
		string str = System.Text.Encoding.UTF8.GetString (buffer, offset, len);
		offset += len;
		return str;
	}

	/// <summary>
	/// Writes LIST_STRING_VALUE, an INT_VALUE count, then each string as a full STRING_VALUE entry;
	/// ["a", "bc"] takes 1 + 5 + 6 + 7 = 19 bytes. arr must not be null.
	/// </summary>
	public static int Encode (System.Collections.Generic.List<string> arr, byte[] buffer, int offset) {
		buffer [offset++] = LIST_STRING_VALUE;
		offset = Encode (arr.Count, buffer, offset);
		for (int i = 0; i < arr.Count; i++) {
			offset = Encode(arr[i], buffer, offset);
		}
		return offset;
	}

	/// <summary>
	/// Always builds a new list, which is empty when the stored count is 0, and adds the elements
	/// in stored order.
	/// </summary>
	public static int Decode (out System.Collections.Generic.List<string> arr, byte[] buffer, int offset) {
		if (buffer [offset++] != LIST_STRING_VALUE) {
			throw new Exception ("Expected LIST_STRING_VALUE at " + (offset - 1) + " got '" + buffer [offset - 1] + "'");
		}
		int count = 0;
		offset = Decode (out count, buffer, offset);
		arr = new System.Collections.Generic.List<string> ();
		for (int i = 0; i < count; i++) {
			string s = "";
			offset = Decode(out s, buffer, offset);
			arr.Add(s);
		}
		return offset;
	}

	/// <summary>
	/// Stored as a single BYTE_VALUE entry through the byte writer, so Production (2) is written as
	/// the two bytes 12, 2.
	/// </summary>
	public static void Encode(ProjectRomeSettings.BuildType id, System.IO.BinaryWriter writer) {
		Encode((byte)id, writer);
	}

	/// <summary>
	/// Casts the stored byte straight back; a byte that matches no named member still becomes a
	/// BuildType value without an error.
	/// </summary>
	public static void Decode(out ProjectRomeSettings.BuildType id, System.IO.BinaryReader reader) {
		byte value = 0;
		Decode(out value, reader);
		id = (ProjectRomeSettings.BuildType)value;
	}

	/// <summary>
	/// Flag values up to 16, and combinations of them up to 31, fit in the byte the value is cast
	/// to.
	/// </summary>
	public static void Encode(ProjectRomeSettings.PlatformType id, System.IO.BinaryWriter writer) {
		Encode((byte)id, writer);
	}

	/// <summary>
	/// Reads one BYTE_VALUE entry and casts it, so combined flags come back with the same bit
	/// pattern.
	/// </summary>
	public static void Decode(out ProjectRomeSettings.PlatformType id, System.IO.BinaryReader reader) {
		byte value = 0;
		Decode(out value, reader);
		id = (ProjectRomeSettings.PlatformType)value;
	}
}
