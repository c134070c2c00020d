/*
 * Holds one unit's temporary battle state: use counters, boolean marks, the last target index, the
 * patterns already used, and two integer lists of checked slot keys and shuffle indices. The reset
 * methods clear different subsets. fvc() clears the counters, the avalanche-escape mark, the
 * target and both lists; fvd() clears only the target and the lists; fve() clears the offense mark
 * and the used patterns. The evolved, clash and death-avoided marks are cleared only by their own
 * methods. Nothing is validated, so callers decide the order of setting, checking and resetting.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;

/// <summary>
/// バトル中の一時的な術師関連の情報。
/// </summary>
public class AwakenedSkillBattleInfo
{
    /// <summary>
    /// 対象者なしの値。
    /// </summary>
    const int NO_TARGET = -1;
    
    /// <summary>
    /// 術師スキルを順周りで回しながら1割2割と使うカウンタ置き場。
    /// </summary>
    int rotationCounter = 0;

    /// <summary>
    /// This and the other counter properties expose their fields with no range check; fvc() sets
    /// them back to 0, while fvd() and fve() leave them as they are.
    /// </summary>
    public int qkc
    {
        get { return rotationCounter; }
        set { rotationCounter = value; }
    }



    /// <summary>
    /// 発動をするか調べて使用した、使用回数。
    /// </summary>
    int invokeCheckCount = 0;

    public int qkd
    {
        get { return invokeCheckCount; }
        set { invokeCheckCount = value; }
    }

    // ========================================================== //
    
    /// <summary>
    /// 対面した場合に爆発するか調べて使った、使用回数。
    /// </summary>
    int faceCheckCount = 0;

    public int qke
    {
        get { return faceCheckCount; }
        set { faceCheckCount = value; }
    }

    // ========================================================== //

    /// <summary>
    /// 他のを使用回数。
    /// </summary>
    int otherUseCount = 0;

    public int qkg
    {
        get { return otherUseCount; }
        set { otherUseCount = value; }
    }

    
    /// <summary>
    /// 使用済みの術師スキル敵指定の印。
    /// </summary>
    int usedTargetMark = 0;

    public int qkb
    {
        get { return usedTargetMark; }
        set { usedTargetMark = value ; }
    }

    // ========================================================== //


    List< int > checkedSlotKeys = new List<int>();

    /// <summary>
    /// Returns the live list rather than a copy, so a caller that adds to it or clears it changes
    /// this object's state; qki works the same way.
    /// </summary>
    public List<int> qkh
    {
        get { return checkedSlotKeys; }
    }
    
    // ========================================================== //
    
    /// <summary>
    /// SuffleIndex。
    /// </summary>
    List< int > shuffleIndices = new List<int>();

    public List<int> qki
    {
        get { return shuffleIndices; }
    }

    // ========================================================== //

    /// <summary>
    /// 行動開始時にバトル用情報をクリアする。
    /// </summary>
    public void fvc()
    {
        rotationCounter = 0;
        invokeCheckCount = 0;
        faceCheckCount = 0;
        otherUseCount = 0;
        usedTargetMark = 0;

        isAvalancheEscape = false;
        
        // Reset to NO_TARGET (-1), so rll(-1) returns true until fvc(int) records a real target.
        targetIndex = NO_TARGET;

        checkedSlotKeys.Clear();
        shuffleIndices.Clear();
    }

    /// <summary>
    /// 敵のTargetIndexをクリアする。
    /// </summary>
    public void fvd()
    {
        targetIndex = NO_TARGET;
        
        checkedSlotKeys.Clear();
        shuffleIndices.Clear();
    }

    /// <summary>
    /// 術師を使用する度にクリアする。
    /// </summary>
    public void fve()
    {
        fvh();
        fvp();
    }
    
    /// <summary>
    /// Not touched by fvc(), fvd() or fve(); once fvg() sets it, only fvf() clears it.
    /// </summary>
    bool isEvolvedSkillMarked = false;

    public void fvf()
    {
        isEvolvedSkillMarked = false;
    }

    public bool rlg()
    {
        return isEvolvedSkillMarked;
    }

    public void fvg()
    {
        isEvolvedSkillMarked = true;
    }



    // ==================================================== //

    /// <summary>
    /// オフェンスプリンシプル判定。
    /// </summary>
    bool isOffensePrinciple = false;
    
    public void fvh()
    {
        isOffensePrinciple = false;
    }

    public bool rlh()
    {
        return isOffensePrinciple;
    }

    public void fvi()
    {
        isOffensePrinciple = true;
    }

    // -------------------------------------------------- //

    bool isClashMarked = false;

    public void fvj()
    {
        isClashMarked = false;
    }

    public bool rli()
    {
        return isClashMarked;
    }

    public void fvk()
    {
        isClashMarked = true;
    }

    // -------------------------------------------------- //

    /// <summary>
    /// なだれのがれをしているか？
    /// </summary>
    bool isAvalancheEscape = false;

    public void fvl()
    {
        isAvalancheEscape = false;
    }

    public bool rlj()
    {
        return isAvalancheEscape;
    }

    public void fvm()
    {
        isAvalancheEscape = true;
    }

    // -------------------------------------------------- //

    /// <summary>
    /// 死亡回避をしているか？
    /// </summary>
    private bool isDeathAvoided = false;

    public void fvn()
    {
        isDeathAvoided = false;
    }

    public bool rlk()
    {
        return isDeathAvoided;
    }

    public void fvo()
    {
        isDeathAvoided = true;
    }

    // -------------------------------------------------- //

    /// <summary>
    /// 呪文の発動後、対象者を記録する。
    /// </summary>
    int targetIndex = NO_TARGET;

    /// <summary>
    /// Overload of fvc() that sets only the target and leaves every counter and list as it is; any
    /// int is accepted, including NO_TARGET.
    /// </summary>
    public void fvc( int target )
    {
        targetIndex = target;
    }

    public int qkf
    {
        get { return targetIndex; }
    }

    public bool rll( int target )
    {
        // Plain equality: after fvc(3), rll(3) is true and rll(4) is false.
        return ( targetIndex == target )? true : false;
    }

    // -------------------------------------------------- //

    /// <summary>
    /// パターン毎のグリッド設置のため、記録する。
    /// </summary>
    List< SkillPatternInfo.ACTIVE_SKILL_PATTERN > usedPatterns
        = new List< SkillPatternInfo.ACTIVE_SKILL_PATTERN >();

    /// <summary>
    /// 術師の使用後、リセットする。
    /// </summary>
    public void fvp()
    {
        if( usedPatterns.Count > 0 )
            usedPatterns.Clear();
    }

    public bool fvc( SkillPatternInfo.ACTIVE_SKILL_PATTERN pattern )
    {
        // Linear scan over usedPatterns. rlm appends without checking, so a pattern may appear
        // more than once, which does not change the result here.
        for( int i = 0 ; i < usedPatterns.Count ; i++ )
        {
            if( usedPatterns[ i ] == pattern )
                return true;
        }

        return false;
    }

    public void rlm( SkillPatternInfo.ACTIVE_SKILL_PATTERN pattern )
    {
        usedPatterns.Add( pattern );
    }

    // -------------------------------------------------- //

    /// <summary>
    /// 今回の呪文が適用か調べたバトルスロットのキー。
    /// </summary>
    public void fwb()
    {
        checkedSlotKeys.Clear();
    }

    /// <summary>
    /// スクロール用のタグアップのため、記録する。
    /// </summary>
    public void fvi( int key )
    {
        // Appends without checking for duplicates. AwakenedSkillDish.fye copies this list's count,
        // so a key added twice is counted twice.
        checkedSlotKeys.Add( key );
    }

    // -------------------------------------------------- //
    
    /// <summary>
    /// シャッフル用のインデックスをクリアする。
    /// </summary>
    public void fwc()
    {
        // Leaves checkedSlotKeys intact, unlike fvd(), which clears both lists.
        shuffleIndices.Clear();
    }
}
