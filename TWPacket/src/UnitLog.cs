/*
 * Remembers which of a unit's three equipment slots (gun, melee, equip) were filled and reports
 * changes to the server with a TWReqWriteAttributeLog request. SetData takes the snapshot.
 * CheckResetEquipLog compares it with the unit's current state, while CheckResetTeamLog treats
 * every slot as emptied and afterwards drops the cached unit. Both coroutines wait for the request
 * to finish before updating the snapshot, so SetData must come first or they work from the
 * defaults set in the constructor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarsaTo;

public class UnitLog {
    // 변경시 서버로 물어보기 위해서 UnitInstance의 ID를 저장해 두는 곳... id는 uuid 라서 한 번 변경해 두면 안 변한다.
    private long unitUUID;
    private int unitTableID;
    private int unitEvo;

    // 현재 장착된 무기 보고 있어야한다.

    public bool cur_gun;
    public bool cur_melee;
    public bool cur_equip;

    public UnitLog()
    {
        cur_gun = false;
        cur_melee = false;
        cur_equip = false;
        unitUUID = 0L;
        unitTableID = 0;
        unitEvo = 0;
    }

    public void SetData(TWUnitInstance unit)
    {
        unitUUID = unit.id;
        unitTableID = unit.rsc_id;
        unitEvo = unit.quality_now_preinit;

        cur_gun = unit.HaveEquip(Equipment.EQUIPMENT_TYPE.GUN);
        cur_melee = unit.HaveEquip(Equipment.EQUIPMENT_TYPE.MELEE);
        cur_equip = unit.HaveEquip(Equipment.EQUIPMENT_TYPE.EQUIP);
    }

    /// <summary>
    /// UnitManager.GetUnit must return the unit for the stored uuid; its three current flags are
    /// then compared with the snapshot.
    /// </summary>
    public IEnumerator CheckResetEquipLog()
    {
        TWUnitInstance unit = UnitManager.GetUnit(unitUUID);

        // 새로 조회한 장착 여부값..
        bool n_cur_gun = unit.HaveEquip(Equipment.EQUIPMENT_TYPE.GUN);
        bool n_cur_melee = unit.HaveEquip(Equipment.EQUIPMENT_TYPE.MELEE);
        bool n_cur_equip = unit.HaveEquip(Equipment.EQUIPMENT_TYPE.EQUIP);

        bool f_cur_gun = !(n_cur_gun == cur_gun);
        bool f_cur_melee = !(n_cur_melee == cur_melee);
        bool f_cur_equip = !(n_cur_equip == cur_equip);

        bool bNeedToSend = false;

        if(f_cur_gun == true || f_cur_melee == true || f_cur_equip == true)
            bNeedToSend = true;

        if (bNeedToSend)
        {
            List<int> args = new List<int>();
            args.Add(unitTableID);
            args.Add(unitEvo);
            // Each slot code is 0 when unchanged, 1 when now equipped and 2 when now removed: a
            // gun held at SetData and gone now gives 2. The five values go in the order table id,
            // evo, gun, melee, equip.
            args.Add(f_cur_gun == true ? (n_cur_gun == true ? 1 : 2) : 0);
            args.Add(f_cur_melee == true ? (n_cur_melee == true ? 1 : 2) : 0);
            args.Add(f_cur_equip == true ? (n_cur_equip == true ? 1 : 2) : 0);

            TWNetResult result = TWNetwork.RequestPacket("TWReqWriteAttributeLog", args);
            
            // Polls at each frame end; the snapshot is updated once the request finishes, whether
            // or not it succeeded.
            while (result.process_finished == false)
            {
                yield return new WaitForEndOfFrame();
            }

            // 응답을 받으면 반영한다.
            cur_gun = n_cur_gun;
            cur_melee = n_cur_melee;
            cur_equip = n_cur_equip;
        }

        yield return null;
    }

    public IEnumerator CheckResetTeamLog()
    {
        // 모두 해제된 것으로 본다.
        bool n_cur_gun = false;
        bool n_cur_melee = false;
        bool n_cur_equip = false;

        bool f_cur_gun = !(n_cur_gun == cur_gun);
        bool f_cur_melee = !(n_cur_melee == cur_melee);
        bool f_cur_equip = !(n_cur_equip == cur_equip);

        // No request is sent when every snapshot flag is already false, but the cached unit is
        // still removed at the end.
        bool bNeedToSend = false;

        if(f_cur_gun == true || f_cur_melee == true || f_cur_equip == true)
            bNeedToSend = true;

        if(bNeedToSend)
        {
            List<int> args = new List<int>();
            args.Add(unitTableID);
            args.Add(unitEvo);
            // Same codes as CheckResetEquipLog; since every new flag is false, a changed slot
            // always reports 2.
            args.Add(f_cur_gun == true ? (n_cur_gun == true ? 1 : 2) : 0);
            args.Add(f_cur_melee == true ? (n_cur_melee == true ? 1 : 2) : 0);
            args.Add(f_cur_equip == true ? (n_cur_equip == true ? 1 : 2) : 0);
            TWNetResult result = TWNetwork.RequestPacket("TWReqWriteAttributeLog", args);

            while(result.process_finished == false)
            {
                yield return new WaitForEndOfFrame();
            }

            // 응답을 받으면 반영한다.
            cur_gun = n_cur_gun;
            cur_melee = n_cur_melee;
            cur_equip = n_cur_equip;
        }

        // 캐시된 정보를 삭제한다.
        UnitManager.RemoveUnitInstance(unitUUID);

        yield return null;
    }
}
