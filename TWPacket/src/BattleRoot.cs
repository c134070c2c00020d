using UnityEngine;

/// <summary>
/// The battle scene's HUD root (Battle/BattleHUD) as the squads reach it: the skill gauges kept on
/// its canvas, one per unit and skill, and the standing figures of the battle.
/// </summary>
public class BattleRoot
{
    /// <summary>The skill gauges of the hero units on the HUD canvas.</summary>
    public class CanvasKeep
    {
        const string GAUGE_ROOT = "Battle/BattleHUD/Common/BattleSkillGaugeUI";

        private GameObject Gauge(int unit, int skill)
        {
            return GameObject.Find(string.Format("{0}/Unit{1}/Skill{2}", GAUGE_ROOT, unit, skill));
        }

        /// <summary>The gauge sprite of the unit's skill, or null when the HUD holds none.</summary>
        public SpriteRoot GetNgui(int unit, int skill)
        {
            GameObject gauge = Gauge(unit, skill);
            return (gauge != null) ? gauge.GetComponent<SpriteRoot>() : null;
        }

        /// <summary>The effects played on the gauge when the skill is ready.</summary>
        public ParticleSystem[] GetNgui_particle(int unit, int skill)
        {
            GameObject gauge = Gauge(unit, skill);
            return (gauge != null) ? gauge.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
        }

        /// <summary>Shows or hides the ready arrow `index` (two per unit: unit * UNIT_SIZE_TYPE_COUNT + skill).</summary>
        public void SetNgui_Arrow(bool show, int index)
        {
            GameObject arrow = GameObject.Find(string.Format("{0}/Arrow{1}", GAUGE_ROOT, index));
            if (arrow != null)
            {
                arrow.SetActive(show);
            }
        }
    }

    /// <summary>Figures of the running battle.</summary>
    public class State
    {
        /// <summary>Members the player's party sends into the battle.</summary>
        public int now_rank_member
        {
            get
            {
                Party party = (Battle.Instance != null) ? Battle.Instance.m_Party : null;
                if (party == null)
                {
                    return 0;
                }
                int count = 0;
                foreach (PartySlot slot in party.party_slot_list)
                {
                    if (slot.is_exist)
                    {
                        count++;
                    }
                }
                return count;
            }
        }
    }

    public CanvasKeep canvasKeep = new CanvasKeep();
    public State battleState = new State();
}
