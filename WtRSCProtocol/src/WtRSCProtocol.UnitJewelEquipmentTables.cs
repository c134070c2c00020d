/*
 * Serializes and deserializes a set of table wrapper types, each holding one collection under
 * field 1: int-keyed dictionaries of units, jewels, equipment, unit fragments, skill effects,
 * achievements and active skills, plus a list of jewel costs. Each Write overload checks the exact
 * runtime type, then emits every element as its own length-delimited field-1 record and hands the
 * element body to a per-element Write overload. Each Read method walks field headers until the
 * reader reports none. It creates the target lazily and registers it with NoteObject, collects
 * consecutive field-1 records into the existing or a fresh collection, and skips any other field.
 * A Read method never returns null, even for input with no fields.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class WtRSCProtocol : TypeModel
{
    /// <summary>
    /// Fills obj, or a new instance when obj is null, from the current message; entries go into the
    /// Skills property rather than a field, and when obj already holds a dictionary the read
    /// entries are merged into it.
    /// </summary>
    private static GarsaTo.ActiveSkillProtocol ReadActiveSkillProtocol(GarsaTo.ActiveSkillProtocol obj, ProtoReader source)
    {
        int num;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop; any positive value is the next field number.
        while ((num = source.ReadFieldHeader()) > 0)
        {
            // The object is built only once a field is seen, so input with no fields at all falls
            // through to the fallback after the loop.
            if (obj == null)
            {
                obj = new GarsaTo.ActiveSkillProtocol();
                // Registers the new instance with the reader before its contents are read, so it
                // is known to the reader's reference tracking.
                ProtoReader.NoteObject(obj, source);
            }
            // Field 1 is the only known field; anything else is skipped so unknown data is
            // consumed without failing the read.
            if (num != 1)
            {
                source.SkipField();
                continue;
            }
            Dictionary<int, GarsaTo.ActiveSkill> original = obj.Skills;
            // Reuses a dictionary already present on obj so new entries merge into it; only a null
            // one is replaced by a new dictionary.
            Dictionary<int, GarsaTo.ActiveSkill> dictionary = original ?? new Dictionary<int, GarsaTo.ActiveSkill>();
            // Captured so the inner loop can keep reading while the next header repeats this same
            // field number.
            int fieldNumber = source.FieldNumber;
            // TryReadFieldHeader consumes the next header only when it matches fieldNumber, so a
            // run of field-1 records is read here and any other header is left for the outer loop.
            // Example: keys 3 and 7 arrive as two field-1 records; the outer loop reads the first
            // header, this loop reads both entries, then the outer ReadFieldHeader returns 0.
            do
            {
                SubItemToken token = ProtoReader.StartSubItem(source);
                KeyValuePair<int, GarsaTo.ActiveSkill> value = ReadActiveSkillEntry(default(KeyValuePair<int, GarsaTo.ActiveSkill>), source);
                ProtoReader.EndSubItem(token, source);
                // Add throws on a key already present, so a repeated key in the input, or one
                // already in a reused dictionary, fails the whole read instead of overwriting.
                dictionary.Add(value.Key, value.Value);
            }
            while (source.TryReadFieldHeader(fieldNumber));
            // Writes back only when a new dictionary was created; a reused one was already filled
            // in place.
            if (dictionary != original)
            {
                obj.Skills = dictionary;
            }
        }
        // Guarantees a non-null result: input with no fields yields an empty instance, also
        // registered with NoteObject.
        if (obj == null)
        {
            obj = new GarsaTo.ActiveSkillProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Writes the unit table as one field-1 record per dictionary entry, in the dictionary's
    /// enumeration order.
    /// </summary>
    private static void Write(GarsaTo.UnitProtocol obj, ProtoWriter dest)
    {
        // Only the exact type is accepted; a derived instance makes ThrowUnexpectedSubtype throw
        // instead of being written with the base layout.
        if (obj.GetType() != typeof(GarsaTo.UnitProtocol))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.UnitProtocol), obj.GetType());
        }
        Dictionary<int, GarsaTo.Unit> dictionary = obj.__n4bf5122f344554c53bde2ebb;
        // A null dictionary writes nothing, and so does an empty one, so both read back with no
        // field 1 present.
        if (dictionary == null)
        {
            return;
        }
        foreach (KeyValuePair<int, GarsaTo.Unit> current in dictionary)
        {
            // WireType.String marks a length-delimited payload, which the sub-item below supplies
            // by prefixing the entry's bytes with their length.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // Null is passed as the instance because the entry is a KeyValuePair value, not an
            // object the writer can track.
            SubItemToken token = ProtoWriter.StartSubItem(null, dest);
            // Overload resolution picks the Write for KeyValuePair<int, GarsaTo.Unit>, which
            // writes the entry body inside the open sub-item.
            Write(current, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Mirrors the unit Write: each field-1 record becomes one entry of
    /// __n4bf5122f344554c53bde2ebb.
    /// </summary>
    private static GarsaTo.UnitProtocol ReadUnitProtocol(GarsaTo.UnitProtocol obj, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new GarsaTo.UnitProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            if (num != 1)
            {
                source.SkipField();
                continue;
            }
            // A second run of field-1 records separated by another field lands here again and
            // appends to the dictionary stored by the first run.
            Dictionary<int, GarsaTo.Unit> original = obj.__n4bf5122f344554c53bde2ebb;
            Dictionary<int, GarsaTo.Unit> dictionary = original ?? new Dictionary<int, GarsaTo.Unit>();
            int fieldNumber = source.FieldNumber;
            do
            {
                SubItemToken token = ProtoReader.StartSubItem(source);
                KeyValuePair<int, GarsaTo.Unit> value = ReadUnitEntry(default(KeyValuePair<int, GarsaTo.Unit>), source);
                ProtoReader.EndSubItem(token, source);
                // Duplicate keys throw from Add rather than replacing the earlier unit.
                dictionary.Add(value.Key, value.Value);
            }
            while (source.TryReadFieldHeader(fieldNumber));
            if (dictionary != original)
            {
                obj.__n4bf5122f344554c53bde2ebb = dictionary;
            }
        }
        if (obj == null)
        {
            // Reached only when no field was read, so __n4bf5122f344554c53bde2ebb stays as the new
            // instance sets it.
            obj = new GarsaTo.UnitProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Same layout as the unit table, with GarsaTo.Jewel values keyed by int.
    /// </summary>
    private static void Write(GarsaTo.JewelProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GarsaTo.JewelProtocol))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.JewelProtocol), obj.GetType());
        }
        Dictionary<int, GarsaTo.Jewel> dictionary = obj.__n4bf5122f344554c53bde2ebb;
        if (dictionary == null)
        {
            return;
        }
        foreach (KeyValuePair<int, GarsaTo.Jewel> current in dictionary)
        {
            // Field number 1 here must match the num check in ReadJewelProtocol, or entries would
            // be skipped on read.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(null, dest);
            Write(current, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Rebuilds the jewel dictionary from consecutive field-1 entry records read by ReadJewelEntry.
    /// </summary>
    private static GarsaTo.JewelProtocol ReadJewelProtocol(GarsaTo.JewelProtocol obj, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new GarsaTo.JewelProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            if (num != 1)
            {
                // Skipping keeps the reader aligned on data written with extra fields, so it still
                // loads.
                source.SkipField();
                continue;
            }
            Dictionary<int, GarsaTo.Jewel> original = obj.__n4bf5122f344554c53bde2ebb;
            Dictionary<int, GarsaTo.Jewel> dictionary = original ?? new Dictionary<int, GarsaTo.Jewel>();
            int fieldNumber = source.FieldNumber;
            do
            {
                SubItemToken token = ProtoReader.StartSubItem(source);
                KeyValuePair<int, GarsaTo.Jewel> value = ReadJewelEntry(default(KeyValuePair<int, GarsaTo.Jewel>), source);
                ProtoReader.EndSubItem(token, source);
                // A repeated jewel key throws here and aborts the read.
                dictionary.Add(value.Key, value.Value);
            }
            while (source.TryReadFieldHeader(fieldNumber));
            if (dictionary != original)
            {
                obj.__n4bf5122f344554c53bde2ebb = dictionary;
            }
        }
        if (obj == null)
        {
            obj = new GarsaTo.JewelProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Same layout as the unit table, with GarsaTo.Equipment values keyed by int.
    /// </summary>
    private static void Write(GarsaTo.EquipmentProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GarsaTo.EquipmentProtocol))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.EquipmentProtocol), obj.GetType());
        }
        // The dictionary is read straight from the field, so entries added before this call are
        // the ones written.
        Dictionary<int, GarsaTo.Equipment> dictionary = obj.__n4bf5122f344554c53bde2ebb;
        if (dictionary == null)
        {
            return;
        }
        foreach (KeyValuePair<int, GarsaTo.Equipment> current in dictionary)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(null, dest);
            Write(current, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Rebuilds the equipment dictionary; a caller passing an existing obj gets the read entries
    /// merged into its dictionary.
    /// </summary>
    private static GarsaTo.EquipmentProtocol ReadEquipmentProtocol(GarsaTo.EquipmentProtocol obj, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new GarsaTo.EquipmentProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            if (num != 1)
            {
                source.SkipField();
                continue;
            }
            Dictionary<int, GarsaTo.Equipment> original = obj.__n4bf5122f344554c53bde2ebb;
            Dictionary<int, GarsaTo.Equipment> dictionary = original ?? new Dictionary<int, GarsaTo.Equipment>();
            // The run ends at the first header with a different number or at the end of the
            // message.
            int fieldNumber = source.FieldNumber;
            do
            {
                SubItemToken token = ProtoReader.StartSubItem(source);
                KeyValuePair<int, GarsaTo.Equipment> value = ReadEquipmentEntry(default(KeyValuePair<int, GarsaTo.Equipment>), source);
                ProtoReader.EndSubItem(token, source);
                // Keys must be unique across the input and any reused dictionary, or Add throws.
                dictionary.Add(value.Key, value.Value);
            }
            while (source.TryReadFieldHeader(fieldNumber));
            if (dictionary != original)
            {
                obj.__n4bf5122f344554c53bde2ebb = dictionary;
            }
        }
        if (obj == null)
        {
            obj = new GarsaTo.EquipmentProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Unlike the other tables this one is a list, so element order is kept on the wire and
    /// duplicates are allowed.
    /// </summary>
    private static void Write(GarsaTo.JewelCostProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GarsaTo.JewelCostProtocol))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.JewelCostProtocol), obj.GetType());
        }
        List<GarsaTo.JewelCost> list = obj.__n4bf5122f344554c53bde2ebb;
        if (list == null)
        {
            return;
        }
        foreach (GarsaTo.JewelCost current in list)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // The JewelCost object itself is passed to StartSubItem, unlike the dictionary
            // writers, which pass null for their value-type entries; Write then resolves to the
            // JewelCost overload.
            SubItemToken token = ProtoWriter.StartSubItem(current, dest);
            Write(current, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Rebuilds the list in wire order; each record is appended, so repeated items are kept and a
    /// reused list grows rather than being replaced.
    /// </summary>
    private static GarsaTo.JewelCostProtocol ReadJewelCostProtocol(GarsaTo.JewelCostProtocol obj, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new GarsaTo.JewelCostProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            if (num != 1)
            {
                source.SkipField();
                continue;
            }
            List<GarsaTo.JewelCost> original = obj.__n4bf5122f344554c53bde2ebb;
            List<GarsaTo.JewelCost> list = original ?? new List<GarsaTo.JewelCost>();
            int fieldNumber = source.FieldNumber;
            do
            {
                SubItemToken token = ProtoReader.StartSubItem(source);
                // Each record is read with no existing instance to fill.
                GarsaTo.JewelCost item = ReadJewelCost(null, source);
                ProtoReader.EndSubItem(token, source);
                list.Add(item);
            }
            while (source.TryReadFieldHeader(fieldNumber));
            if (list != original)
            {
                obj.__n4bf5122f344554c53bde2ebb = list;
            }
        }
        if (obj == null)
        {
            obj = new GarsaTo.JewelCostProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Same layout as the unit table, with GarsaTo.UnitFragment values keyed by int.
    /// </summary>
    private static void Write(GarsaTo.UnitFragmentProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GarsaTo.UnitFragmentProtocol))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.UnitFragmentProtocol), obj.GetType());
        }
        Dictionary<int, GarsaTo.UnitFragment> dictionary = obj.__n4bf5122f344554c53bde2ebb;
        if (dictionary == null)
        {
            return;
        }
        foreach (KeyValuePair<int, GarsaTo.UnitFragment> current in dictionary)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(null, dest);
            Write(current, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Rebuilds the unit fragment dictionary from field-1 records; other fields are skipped.
    /// </summary>
    private static GarsaTo.UnitFragmentProtocol ReadUnitFragmentProtocol(GarsaTo.UnitFragmentProtocol obj, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new GarsaTo.UnitFragmentProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            if (num != 1)
            {
                source.SkipField();
                continue;
            }
            Dictionary<int, GarsaTo.UnitFragment> original = obj.__n4bf5122f344554c53bde2ebb;
            Dictionary<int, GarsaTo.UnitFragment> dictionary = original ?? new Dictionary<int, GarsaTo.UnitFragment>();
            int fieldNumber = source.FieldNumber;
            do
            {
                SubItemToken token = ProtoReader.StartSubItem(source);
                KeyValuePair<int, GarsaTo.UnitFragment> value = ReadUnitFragmentEntry(default(KeyValuePair<int, GarsaTo.UnitFragment>), source);
                ProtoReader.EndSubItem(token, source);
                // A repeated fragment key throws here instead of overwriting.
                dictionary.Add(value.Key, value.Value);
            }
            while (source.TryReadFieldHeader(fieldNumber));
            if (dictionary != original)
            {
                obj.__n4bf5122f344554c53bde2ebb = dictionary;
            }
        }
        if (obj == null)
        {
            obj = new GarsaTo.UnitFragmentProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Same layout as the unit table, with GarsaTo.SkillEffect values keyed by int.
    /// </summary>
    private static void Write(GarsaTo.SkillEffectProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GarsaTo.SkillEffectProtocol))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.SkillEffectProtocol), obj.GetType());
        }
        Dictionary<int, GarsaTo.SkillEffect> dictionary = obj.__n4bf5122f344554c53bde2ebb;
        if (dictionary == null)
        {
            return;
        }
        foreach (KeyValuePair<int, GarsaTo.SkillEffect> current in dictionary)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(null, dest);
            Write(current, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Rebuilds the skill effect dictionary from field-1 records, merging into any dictionary obj
    /// already holds.
    /// </summary>
    private static GarsaTo.SkillEffectProtocol ReadSkillEffectProtocol(GarsaTo.SkillEffectProtocol obj, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new GarsaTo.SkillEffectProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            if (num != 1)
            {
                source.SkipField();
                continue;
            }
            Dictionary<int, GarsaTo.SkillEffect> original = obj.__n4bf5122f344554c53bde2ebb;
            Dictionary<int, GarsaTo.SkillEffect> dictionary = original ?? new Dictionary<int, GarsaTo.SkillEffect>();
            int fieldNumber = source.FieldNumber;
            do
            {
                SubItemToken token = ProtoReader.StartSubItem(source);
                KeyValuePair<int, GarsaTo.SkillEffect> value = ReadSkillEffectEntry(default(KeyValuePair<int, GarsaTo.SkillEffect>), source);
                ProtoReader.EndSubItem(token, source);
                // A repeated effect key throws here instead of overwriting.
                dictionary.Add(value.Key, value.Value);
            }
            while (source.TryReadFieldHeader(fieldNumber));
            if (dictionary != original)
            {
                obj.__n4bf5122f344554c53bde2ebb = dictionary;
            }
        }
        if (obj == null)
        {
            obj = new GarsaTo.SkillEffectProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }

    /// <summary>
    /// Same layout as the unit table, with GarsaTo.Achievement values keyed by int; a null
    /// dictionary produces an empty message.
    /// </summary>
    private static void Write(GarsaTo.AchievementProtocol obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GarsaTo.AchievementProtocol))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(GarsaTo.AchievementProtocol), obj.GetType());
        }
        Dictionary<int, GarsaTo.Achievement> dictionary = obj.__n4bf5122f344554c53bde2ebb;
        if (dictionary == null)
        {
            return;
        }
        foreach (KeyValuePair<int, GarsaTo.Achievement> current in dictionary)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(null, dest);
            Write(current, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Rebuilds the achievement dictionary from field-1 records; other fields are skipped.
    /// </summary>
    private static GarsaTo.AchievementProtocol ReadAchievementProtocol(GarsaTo.AchievementProtocol obj, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            if (obj == null)
            {
                obj = new GarsaTo.AchievementProtocol();
                ProtoReader.NoteObject(obj, source);
            }
            if (num != 1)
            {
                source.SkipField();
                continue;
            }
            Dictionary<int, GarsaTo.Achievement> original = obj.__n4bf5122f344554c53bde2ebb;
            Dictionary<int, GarsaTo.Achievement> dictionary = original ?? new Dictionary<int, GarsaTo.Achievement>();
            int fieldNumber = source.FieldNumber;
            do
            {
                SubItemToken token = ProtoReader.StartSubItem(source);
                KeyValuePair<int, GarsaTo.Achievement> value = ReadAchievementEntry(default(KeyValuePair<int, GarsaTo.Achievement>), source);
                ProtoReader.EndSubItem(token, source);
                // A repeated achievement key throws here instead of overwriting.
                dictionary.Add(value.Key, value.Value);
            }
            while (source.TryReadFieldHeader(fieldNumber));
            if (dictionary != original)
            {
                obj.__n4bf5122f344554c53bde2ebb = dictionary;
            }
        }
        if (obj == null)
        {
            // Input with no fields still yields a registered, non-null instance.
            obj = new GarsaTo.AchievementProtocol();
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
}
