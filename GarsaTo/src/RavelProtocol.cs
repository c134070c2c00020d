/*
 * Protobuf-net message contracts for account setup, a formula table keyed by address, and reward
 * tables. The reward data nests in three levels: RewardDataProtocol holds RewardDataGroup entries
 * keyed by Level and LoopValue, and each group holds RewardDataInfo rows. Callers build the tree
 * with the AddRewardData methods and query it by level, or by level and loop together.
 */
namespace GarsaTo
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class InitAccountProtocol : MetaInfo
    {
        /// <summary>
        /// The field initializers create both SecProtoInt instances before either constructor body
        /// runs, so the constructors can write SecretKey without a null check.
        /// </summary>
        [ProtoMember(1)]
        public SecProtoInt GameType = new SecProtoInt();
        [ProtoMember(2)]
        public SecProtoInt ProtocolType = new SecProtoInt();

        public InitAccountProtocol()
        {
            this.GameType.SecretKey = 0;
            this.ProtocolType.SecretKey = 0;
        }

        public InitAccountProtocol(int gameType, int protocolType)
        {
            this.GameType.SecretKey = gameType;
            this.ProtocolType.SecretKey = protocolType;
        }
    }

    [ProtoContract]
    public class FormulaProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public Dictionary<string, string> Formulas;

        public FormulaProtocol()
        {
            this.Formulas = new Dictionary<string, string>();
        }

        /// <summary>
        /// The first formula stored for an address wins; a repeated address is ignored instead of
        /// throwing as Dictionary.Add would. For example, ("a","1") then ("a","2") leaves "a"
        /// mapped to "1".
        /// </summary>
        public void ReadFormula(string addr, string formulaNumber)
        {
            if (!this.Formulas.ContainsKey(addr))
            {
                this.Formulas.Add(addr, formulaNumber);
                return;
            }
        }
    }

    [ProtoContract]
    public class RewardDataInfo
    {
        [ProtoMember(1)]
        public TWGoodsType.Type TriggerType;
        [ProtoMember(2)]
        public int MaxValue;
        [ProtoMember(3)]
        public int FromRewardValue;
        [ProtoMember(4)]
        public int RewardValue;

        public RewardDataInfo()
        {
        }

        public RewardDataInfo(int type, int max, int fromReward, int reward)
        {
            // The int is cast without checking that TWGoodsType.Type defines it, so any value is
            // stored as given.
            this.TriggerType = (TWGoodsType.Type) type;
            this.MaxValue = max;
            this.FromRewardValue = fromReward;
            this.RewardValue = reward;
        }
    }

    [ProtoContract]
    public class RewardDataGroup
    {
        [ProtoMember(1)]
        public int Level;
        [ProtoMember(2)]
        public int LoopValue;
        [ProtoMember(3)]
        public List<RewardDataInfo> RewardInfo;

        /// <summary>
        /// This constructor leaves RewardInfo null, so AddRewardData works only on a group built
        /// with the two-argument constructor or one whose list is already set.
        /// </summary>
        public RewardDataGroup()
        {
        }

        public RewardDataGroup(int level, int loopValue)
        {
            this.Level = level;
            this.LoopValue = loopValue;
            this.RewardInfo = new List<RewardDataInfo>();
        }

        public void AddRewardData(RewardDataInfo data)
        {
            this.RewardInfo.Add(data);
        }
    }

    [ProtoContract]
    public class RewardDataProtocol : MetaInfo
    {
        [ProtoMember(1)]
        public List<RewardDataGroup> RewardDatas;

        public RewardDataProtocol()
        {
            this.RewardDatas = new List<RewardDataGroup>();
        }

        public void AddRewardData(RewardDataGroup data)
        {
            this.RewardDatas.Add(data);
        }

        /// <summary>
        /// Returns a new list in insertion order, which is empty when no group has the level.
        /// </summary>
        public List<RewardDataGroup> GetRewardDataGroupByLevel(int level)
        {
            List<RewardDataGroup> list =  new List<RewardDataGroup>();
            
            foreach (RewardDataGroup info2 in this.RewardDatas)
            {
                if (info2.Level == level)
                {
                    list.Add(info2);
                }
            }
            return list;
        }
        
        /// <summary>
        /// The loop does not stop at the first match, so the last group matching both keys is
        /// returned. For groups (1,0), (1,2) and another (1,2), the call (1,2) returns the third
        /// group; the result is null when none match.
        /// </summary>
        public RewardDataGroup GetRewardDataGroupByLevelAndLoop(int level, int loopValue)
        {
            RewardDataGroup data = null;
            
            foreach (RewardDataGroup info2 in this.RewardDatas)
            {
                if (info2.Level == level)
                {
                    if (info2.LoopValue == loopValue)
                    {
                        data = info2;
                    }
                }
            }
            return data;
        }
    }
}
