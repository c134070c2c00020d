/*
 * Holds one notification's text, script text and color, auto-close time and attached object,
 * stamped with TWNetwork's estimated server time at creation; IsAvailable is true while less than
 * 10 in that time's units has passed since.
 */
using System;
using UnityEngine;

public class NotifyInfo
{        
    public string  text;        //텍스트
    public string  ani;         //등장 애니메이션 타입
    public float   autoCloseTime;    //팝업의 자동 종료 체크
    public string  scripttxt;   // 스크립트 텍스트
    public Color   scriptcolor; // 스크립트 텍스트 색상
    public object obj;
    public NotifyInfo(String _text, float _autoCloseTime, object _obj, string _scripttxt, Color c)
    {     
        text = _text;
        autoCloseTime = _autoCloseTime;
        obj = _obj;
        scripttxt = _scripttxt;
        scriptcolor = c;
        curtime = TWNetwork.EstimatedCurrentServerTime;
    }

    private long curtime; // 생성시각
    public bool IsAvailable()
    {
        if (TWNetwork.EstimatedCurrentServerTime - this.curtime < 10)
            return true;

        return false;
    }
}
