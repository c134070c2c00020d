/*
 * Round-trips game data through a shared WtRSCProtocol model: Write serializes any object to bytes
 * and Read deserializes them as the requested type. The tests cover a WtRSC holding eight kinds of
 * MetaInfo container, MetaInfo subtypes that come back as themselves with the base class's field
 * intact, and hand-built protobuf wire bytes whose unknown fields must be skipped. Varint,
 * IntField and MessageField assemble those raw bytes field by field.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GarsaTo;
using Xunit;

/// <summary>
/// Game data (GarsaTo types) written and read back through the precompiled WtRSCProtocol model.
/// </summary>
public class GarsaToTests
{
    /// <summary>
    /// One model instance is shared by Write and Read for every test.
    /// </summary>
    static readonly WtRSCProtocol Model = new WtRSCProtocol();

    static byte[] Write(object value)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            Model.Serialize(stream, value);
            return stream.ToArray();
        }
    }

    static T Read<T>(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            // The result is cast to T; a MetaInfo read may still be a subtype, which the tests
            // check with IsType.
            return (T)Model.Deserialize(stream, null, typeof(T));
        }
    }

    [Fact]
    public void WtRSC_WithSeveralContainers_RoundTrips()
    {
        Unit knight = new Unit { rsc_id = 11, name = "knight", purpose_type = Unit.PurposeType.MATERIAL_EXP, img_id = 1101, awaken_skills = new List<int> { 3, 4 } };
        Stage stage = new Stage { stageId = 201, category = Dungeon.DUNGEON_CATEGORY.NORMAL, ClearStar = 3, ClearStage = true };
        Dungeon dungeon = new Dungeon { dungeonId = 2, category = Dungeon.DUNGEON_CATEGORY.NORMAL, opened = true, stages = new List<Stage> { stage } };
        // The containers are read back below by index, so the list order here fixes which position
        // each type must occupy.
        WtRSC data = new WtRSC
        {
            Protocols = new List<MetaInfo>
            {
                new UnitProtocol { __n4bf5122f344554c53bde2ebb = new Dictionary<int, Unit> { { 11, knight } } },
                new DungeonProtocol { Dungeons = new Dictionary<int, Dungeon> { { 2, dungeon } } },
                new TutorialProtocol { __n4bf5122f344554c53bde2ebb = new Dictionary<int, Tutorial> { { 1, new Tutorial { bgId = 5, gold = 300, mimicId = 9, StartLevel = 20, RewardType = 3, RewardID = 12 } } } },
                new ShopDetailProtocol { Shops = new List<ShopItem> { new ShopItem { id = 7, count = 2, __ne52d9c508c502347344d8c07 = 40 } } },
                new InitAccountProtocol(3, 9),
                new AchievementProtocol { __n4bf5122f344554c53bde2ebb = new Dictionary<int, Achievement> { { 8, new Achievement { PurposeType = Achievement.PURPOSE_TYPE.LEVEL, Category = Achievement.CATEGORY.LEVELUP, PurposeTarget = 5, name = "lv5" } } } },
                new ActiveSkillProtocol { Skills = new Dictionary<int, ActiveSkill> { { 6, new ActiveSkill { skillId = 6, __NEW_PATTERN_ID = new SecProtoInt { SecretKey = 101113 }, effectValue = 30 } } } },
                new JewelProtocol { __n4bf5122f344554c53bde2ebb = new Dictionary<int, Jewel> { { 300, new Jewel { id = 300, level = 2, jewel_category = 3, jewel_color = 4, grade = 2, sell_price = 50, unmount_price = 70, option_function = 8 } } } },
            }
        };

        // Every value is written, read back, then compared field by field with what was set above.
        WtRSC read = Read<WtRSC>(Write(data));

        Assert.Equal(8, read.Protocols.Count);
        Unit unit = Assert.IsType<UnitProtocol>(read.Protocols[0]).__n4bf5122f344554c53bde2ebb[11];
        Assert.Equal(("knight", Unit.PurposeType.MATERIAL_EXP, 1101), (unit.name, unit.purpose_type, unit.img_id));
        Assert.Equal(new[] { 3, 4 }, unit.awaken_skills);
        Dungeon d = Assert.IsType<DungeonProtocol>(read.Protocols[1]).Dungeons[2];
        Assert.True(d.opened);
        Stage s = Assert.Single(d.stages);
        Assert.Equal((201, Dungeon.DUNGEON_CATEGORY.NORMAL, 3, true), (s.stageId, s.category, s.ClearStar, s.ClearStage));
        Tutorial t = Assert.IsType<TutorialProtocol>(read.Protocols[2]).__n4bf5122f344554c53bde2ebb[1];
        Assert.Equal((5, 300, 9, 20, 3, 12), (t.bgId, t.gold, t.mimicId, t.StartLevel, t.RewardType, t.RewardID));
        Jewel j = Assert.IsType<JewelProtocol>(read.Protocols[7]).__n4bf5122f344554c53bde2ebb[300];
        Assert.Equal((2, 3, 4, 2, 50, 70, 8), (j.level, j.jewel_category, j.jewel_color, j.grade, j.sell_price, j.unmount_price, j.option_function));
        ShopItem item = Assert.Single(Assert.IsType<ShopDetailProtocol>(read.Protocols[3]).Shops);
        Assert.Equal((7, 2, 40), (item.id, item.count, item.__ne52d9c508c502347344d8c07));
        InitAccountProtocol account = Assert.IsType<InitAccountProtocol>(read.Protocols[4]);
        // The two constructor arguments come back as the SecretKey of GameType and of
        // ProtocolType.
        Assert.Equal((3, 9), (account.GameType.SecretKey, account.ProtocolType.SecretKey));
        Achievement row = Assert.IsType<AchievementProtocol>(read.Protocols[5]).__n4bf5122f344554c53bde2ebb[8];
        ActiveSkill skill = Assert.IsType<ActiveSkillProtocol>(read.Protocols[6]).Skills[6];
        Assert.Equal((Achievement.PURPOSE_TYPE.LEVEL, Achievement.CATEGORY.LEVELUP, 5, "lv5", 101113, 30),
            (row.PurposeType, row.Category, row.PurposeTarget, row.name, skill.__NEW_PATTERN_ID.SecretKey, skill.effectValue));
    }

    [Fact]
    public void MetaInfoSubtypes_ComeBackAsTheirSubtype_WithTheBaseField()
    {
        MetaInfo info = new SkillInvocationProtocal { _skillInvocationDict = new Dictionary<int, SkillInvocation> { { 4, new SkillInvocation { __n084fed08b978af4d7d196a74 = 12 } } } };
        // info is typed as MetaInfo, so this assignment reaches the base class's int field rather
        // than the subtype's member of the same name.
        info.__n4bf5122f344554c53bde2ebb = 77;

        MetaInfo read = Read<MetaInfo>(Write(info));

        SkillInvocationProtocal protocol = Assert.IsType<SkillInvocationProtocal>(read);
        // Reading as MetaInfo still gives the subtype, and the base field's 77 survives beside the
        // subtype's own dictionary.
        Assert.Equal(77, read.__n4bf5122f344554c53bde2ebb);
        Assert.Equal(12, protocol._skillInvocationDict[4].__n084fed08b978af4d7d196a74);

        // Every subtype is written through its own writer under its own tag, not the MetaInfo one.
        foreach (System.Type type in typeof(MetaInfo).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MetaInfo))))
        {
            // Each MetaInfo subclass in the assembly is created empty with its parameterless
            // constructor and must come back as exactly that type.
            MetaInfo empty = (MetaInfo)System.Activator.CreateInstance(type);
            Assert.IsType(type, Read<MetaInfo>(Write(empty)));
        }
    }

    // Hand-built wire data: varint field = key (field << 3 | 0) then the value; message field =
    // key (field << 3 | 2), length, bytes.
    static byte[] Varint(ulong v)
    {
        List<byte> b = new List<byte>();
        // Seven bits per byte, lowest first, with the high bit set on every byte but the last: 300
        // gives 0xAC 0x02.
        while (v >= 0x80) { b.Add((byte)(v | 0x80)); v >>= 7; }
        b.Add((byte)v);
        return b.ToArray();
    }
    /// <summary>
    /// The key is the field number shifted left by three with wire type 0: IntField(1, 8) gives
    /// 0x08 0x08.
    /// </summary>
    static byte[] IntField(int field, int value) => Varint((ulong)(field << 3)).Concat(Varint((ulong)value)).ToArray();
    static byte[] MessageField(int field, params byte[][] parts)
    {
        byte[] body = parts.SelectMany(p => p).ToArray();
        // Wire type 2 is followed by the body's length: field 1026 has key 1026 << 3 | 2 = 8210,
        // written as 0x92 0x40.
        return Varint((ulong)(field << 3 | 2)).Concat(Varint((ulong)body.Length)).Concat(body).ToArray();
    }

    [Fact]
    public void UnknownFields_AreSkipped_AtTopLevelAndInsideRecords()
    {
        // A Tutorial record with bgId 3 in field 1 and gold 100 in field 7, mixed with unknown
        // fields 50 (length-delimited) and 60 (varint) that the reader must skip.
        byte[] tutorial = MessageField(2, IntField(1, 3), MessageField(50, Encoding.UTF8.GetBytes("later field")), IntField(7, 100), IntField(60, 1));
        // A dictionary entry whose field 1 is the key 4 and whose field 2 is the Tutorial record.
        byte[] entry = MessageField(1, IntField(1, 4), tutorial);
        byte[] data = new[] {
            IntField(9, 5),                       // unknown, before the subtype block
            MessageField(1026, entry),           // TutorialProtocol
            IntField(1, 8),                       // MetaInfo's own field
            MessageField(1061, IntField(1, 1)),  // an unused subtype tag
        }.SelectMany(p => p).ToArray();

        // The 1026 block makes the result a TutorialProtocol even though unknown fields come both
        // before and after it.
        TutorialProtocol read = Assert.IsType<TutorialProtocol>(Read<MetaInfo>(data));

        // The cast reaches MetaInfo's own int field, which TutorialProtocol hides with its
        // dictionary of the same name.
        Assert.Equal(8, ((MetaInfo)read).__n4bf5122f344554c53bde2ebb);
        Tutorial t = read.__n4bf5122f344554c53bde2ebb[4];
        Assert.Equal((3, 100), (t.bgId, t.gold));
    }
}
