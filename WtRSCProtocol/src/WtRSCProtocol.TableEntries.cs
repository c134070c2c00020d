/*
 * Converts dictionary entries to and from the protobuf wire format, with one Write overload and
 * one Read...Entry method per value type. Each entry is a small message: field 1 holds the key,
 * and field 2 holds the value as a length-delimited sub-message, so a map goes on the wire as a
 * run of these entries. Writers hand the value's body to that type's own Write overload between
 * StartSubItem and EndSubItem. Readers hand it to the matching Read method inside the same
 * bracketing. Readers start from the pair passed in and overwrite only what the stream supplies,
 * so fields that are missing keep their incoming values.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Net.Sockets;
using ProtoBuf.Meta;
using ProtoBuf;
using GarsaTo;


public sealed partial class WtRSCProtocol : TypeModel
{
	/// <summary>
	/// Merges one entry message into kp. Field 1, when present, replaces the key. The value goes to
	/// ReadSkillEffect, so an existing instance is filled in rather than rebuilt. A new pair is
	/// returned because KeyValuePair cannot be changed in place.
	/// </summary>
	private static KeyValuePair<int, SkillEffect> ReadSkillEffectEntry(KeyValuePair<int, SkillEffect> kp, ProtoReader source)
	{
		// Because k and v start from kp, an entry message with no fields at all returns kp
		// unchanged; a default pair gives key 0 and a null value.
		int k = kp.Key;
		SkillEffect v = kp.Value;
		int field;
		// ReadFieldHeader returns 0 at the end of the current message, which ends the loop. A
		// field number that occurs twice is simply read again, so for field 1 the last key wins.
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						// StartSubItem reads the length prefix and limits the reader to that many
						// bytes, so ReadSkillEffect cannot run on into the next entry. EndSubItem
						// must follow to restore the outer limit, so the two calls have to stay
						// paired.
						SubItemToken tok = ProtoReader.StartSubItem(source);
						// The current v is passed in, so a second field 2 in the same entry is
						// merged into the value built by the first one instead of replacing it.
						SkillEffect read = ReadSkillEffect(v, source);
						ProtoReader.EndSubItem(tok, source);
						// A null result keeps the previous value, so a read that yields nothing
						// never drops a value that came in with kp.
						if (read != null) v = read;
						break;
					}
				// Unknown field numbers are skipped according to their wire type, so an entry that
				// carries extra fields can still be read.
				default: source.SkipField(); break;
			}
		// The key and value are combined only after the whole entry has been read, so the order of
		// fields 1 and 2 in the stream does not matter.
		return new KeyValuePair<int, SkillEffect>(k, v);
	}
	/// <summary>
	/// Writes the key as field 1, then the value as field 2. With key 5 and a non-null value the
	/// entry begins with tag byte 0x08 (field 1, varint), then 0x05, then tag 0x12 (field 2,
	/// length-delimited) followed by the value's length prefix and body.
	/// </summary>
	private static void Write(KeyValuePair<int, Achievement> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		// The key is written even when it is 0, so a zero key is always present on the wire rather
		// than left to the reader's default.
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		Achievement v = kp.Value;
		// A null value is left out entirely, and the entry then carries only its key. The matching
		// reader keeps whatever value its incoming pair held, which is null for a default pair.
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			// The token from StartSubItem marks where the value's length belongs, and EndSubItem
			// fills that length in once Write has emitted the body. Only the value's own content
			// may go to the writer between these two calls.
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	/// <summary>
	/// Follows the same merge rules as the SkillEffect reader: the key comes from field 1, the
	/// value is merged through ReadAchievement, and all other fields are skipped.
	/// </summary>
	private static KeyValuePair<int, Achievement> ReadAchievementEntry(KeyValuePair<int, Achievement> kp, ProtoReader source)
	{
		int k = kp.Key;
		Achievement v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						Achievement read = ReadAchievement(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, Achievement>(k, v);
	}
	/// <summary>
	/// Uses the same int-key layout as the Achievement writer, so ReadTutorialEntry reads back
	/// exactly what this writes.
	/// </summary>
	private static void Write(KeyValuePair<int, Tutorial> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		Tutorial v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, Tutorial> ReadTutorialEntry(KeyValuePair<int, Tutorial> kp, ProtoReader source)
	{
		int k = kp.Key;
		Tutorial v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						Tutorial read = ReadTutorial(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, Tutorial>(k, v);
	}
	/// <summary>
	/// Explore, SummonItem and BoostItem entries below share this int-key layout, each paired with
	/// its own Read...Entry method.
	/// </summary>
	private static void Write(KeyValuePair<int, Explore> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		Explore v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, Explore> ReadExploreEntry(KeyValuePair<int, Explore> kp, ProtoReader source)
	{
		int k = kp.Key;
		Explore v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						Explore read = ReadExplore(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, Explore>(k, v);
	}
	private static void Write(KeyValuePair<int, SummonItem> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		SummonItem v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, SummonItem> ReadSummonItemEntry(KeyValuePair<int, SummonItem> kp, ProtoReader source)
	{
		int k = kp.Key;
		SummonItem v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						SummonItem read = ReadSummonItem(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, SummonItem>(k, v);
	}
	private static void Write(KeyValuePair<int, BoostItem> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		BoostItem v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, BoostItem> ReadBoostItemEntry(KeyValuePair<int, BoostItem> kp, ProtoReader source)
	{
		int k = kp.Key;
		BoostItem v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						BoostItem read = ReadBoostItem(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, BoostItem>(k, v);
	}
	/// <summary>
	/// The enum key goes on the wire as its integer value in field 1, so renumbering ArtifactType
	/// members changes what already-encoded entries decode to.
	/// </summary>
	private static void Write(KeyValuePair<Artifact.ArtifactType, Artifact> kp, ProtoWriter writer)
	{
		Artifact.ArtifactType k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		// The cast to int means a key of, for example, the member with value 3 is written exactly
		// like the int key 3 in the other writers.
		ProtoWriter.WriteInt32((int)k, writer);
		Artifact v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	/// <summary>
	/// Apart from the enum cast on the key, this reads the same way as the int-keyed readers.
	/// </summary>
	private static KeyValuePair<Artifact.ArtifactType, Artifact> ReadArtifactEntry(KeyValuePair<Artifact.ArtifactType, Artifact> kp, ProtoReader source)
	{
		Artifact.ArtifactType k = kp.Key;
		Artifact v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				// The cast accepts any int, including values with no named ArtifactType member, so
				// the key is not checked against the enum here.
				case 1: k = (Artifact.ArtifactType)source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						Artifact read = ReadArtifact(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<Artifact.ArtifactType, Artifact>(k, v);
	}
	/// <summary>
	/// Target, SkillInvocation and BeginnerPack entries use the plain int-key shape again, each
	/// with a matching reader below.
	/// </summary>
	private static void Write(KeyValuePair<int, Target> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		Target v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, Target> ReadTargetEntry(KeyValuePair<int, Target> kp, ProtoReader source)
	{
		int k = kp.Key;
		Target v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						Target read = ReadTarget(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, Target>(k, v);
	}
	private static void Write(KeyValuePair<int, SkillInvocation> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		SkillInvocation v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, SkillInvocation> ReadSkillInvocationEntry(KeyValuePair<int, SkillInvocation> kp, ProtoReader source)
	{
		int k = kp.Key;
		SkillInvocation v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						SkillInvocation read = ReadSkillInvocation(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, SkillInvocation>(k, v);
	}
	private static void Write(KeyValuePair<int, BeginnerPack> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		BeginnerPack v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, BeginnerPack> ReadBeginnerPackEntry(KeyValuePair<int, BeginnerPack> kp, ProtoReader source)
	{
		int k = kp.Key;
		BeginnerPack v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						BeginnerPack read = ReadBeginnerPack(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, BeginnerPack>(k, v);
	}
	/// <summary>
	/// The string key is written as field 1 only when it is not null. A null key gives an entry
	/// with just the value, and a null key with a null value writes nothing at all.
	/// </summary>
	private static void Write(KeyValuePair<string, VersionAsset> kp, ProtoWriter writer)
	{
		string k = kp.Key;
		if (k != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(k, writer);
		}
		VersionAsset v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	/// <summary>
	/// Unlike the int-keyed readers, this takes the key from a length-delimited string field rather
	/// than a varint.
	/// </summary>
	private static KeyValuePair<string, VersionAsset> ReadVersionAssetEntry(KeyValuePair<string, VersionAsset> kp, ProtoReader source)
	{
		string k = kp.Key;
		VersionAsset v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1:
					// The null check means a null read leaves the key from kp in place rather than
					// clearing it. When field 1 is absent the key likewise stays as passed in,
					// which is null for a default pair.
					string kCanBeSet = source.ReadString();
					if (kCanBeSet != null) k = kCanBeSet;
					break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						VersionAsset read = ReadVersionAsset(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<string, VersionAsset>(k, v);
	}
	/// <summary>
	/// LegendEffect, EnemyPositionList, WaveDetail and DungeonClearReward entries below all use the
	/// int-key layout with a sub-message value.
	/// </summary>
	private static void Write(KeyValuePair<int, LegendEffect> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		LegendEffect v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, LegendEffect> ReadLegendEffectEntry(KeyValuePair<int, LegendEffect> kp, ProtoReader source)
	{
		int k = kp.Key;
		LegendEffect v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						LegendEffect read = ReadLegendEffect(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, LegendEffect>(k, v);
	}
	private static void Write(KeyValuePair<int, EnemyPositionList> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		EnemyPositionList v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, EnemyPositionList> ReadEnemyPositionListEntry(KeyValuePair<int, EnemyPositionList> kp, ProtoReader source)
	{
		int k = kp.Key;
		EnemyPositionList v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						EnemyPositionList read = ReadEnemyPositionList(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, EnemyPositionList>(k, v);
	}
	private static void Write(KeyValuePair<int, WaveDetail> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		WaveDetail v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	/// <summary>
	/// As in the other readers, a WaveDetail entry with no field 2 keeps the value from kp.
	/// </summary>
	private static KeyValuePair<int, WaveDetail> ReadWaveDetailEntry(KeyValuePair<int, WaveDetail> kp, ProtoReader source)
	{
		int k = kp.Key;
		WaveDetail v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						WaveDetail read = ReadWaveDetail(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, WaveDetail>(k, v);
	}
	private static void Write(KeyValuePair<int, DungeonClearReward> kp, ProtoWriter writer)
	{
		int k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(k, writer);
		DungeonClearReward v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<int, DungeonClearReward> ReadDungeonClearRewardEntry(KeyValuePair<int, DungeonClearReward> kp, ProtoReader source)
	{
		int k = kp.Key;
		DungeonClearReward v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				case 1: k = source.ReadInt32(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						DungeonClearReward read = ReadDungeonClearReward(v, source);
						ProtoReader.EndSubItem(tok, source);
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<int, DungeonClearReward>(k, v);
	}
	/// <summary>
	/// The key is written as Int64, and ReadFixedUnitInfoEntry reads it with ReadInt64. Both sides must stay 64-bit, or
	/// keys above the int range would be truncated.
	/// </summary>
	private static void Write(KeyValuePair<long, FixedUnitInfo> kp, ProtoWriter writer)
	{
		// A key such as 5000000000 is larger than int.MaxValue (2147483647) and still round-trips,
		// because both this writer and its reader use 64-bit calls.
		long k = kp.Key;
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt64(k, writer);
		FixedUnitInfo v = kp.Value;
		if (v != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken tok = ProtoWriter.StartSubItem(v, writer);
			Write(v, writer);
			ProtoWriter.EndSubItem(tok, writer);
		}
	}
	private static KeyValuePair<long, FixedUnitInfo> ReadFixedUnitInfoEntry(KeyValuePair<long, FixedUnitInfo> kp, ProtoReader source)
	{
		long k = kp.Key;
		FixedUnitInfo v = kp.Value;
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
			switch (field)
			{
				// Field 1 is read with the 64-bit call that matches WriteInt64 above; every other
				// reader in this set uses ReadInt32 instead.
				case 1: k = source.ReadInt64(); break;
				case 2:
					{
						SubItemToken tok = ProtoReader.StartSubItem(source);
						FixedUnitInfo read = ReadFixedUnitInfo(v, source);
						ProtoReader.EndSubItem(tok, source);
						// As in the other readers, a null result leaves the FixedUnitInfo from kp
						// untouched.
						if (read != null) v = read;
						break;
					}
				default: source.SkipField(); break;
			}
		return new KeyValuePair<long, FixedUnitInfo>(k, v);
	}
}
