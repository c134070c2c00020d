using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//모든 네트워크 패킷의 결과를 가지고 있으며, 패킷에 대한 부가 정보도 가지고 있습니다.
public partial class TWNetResult
{
    public delegate void SuccessCallbackMethod( TWNetResult result ); 
    const float delayIndicatorTime = 5f;
    const float timeoutTime = 30f;

    IEnumerator sendRoutine = null;
    float elapsedTime = 0f;
    WWW www = null;
    string requestJson = null; //요청한 json string
    string responseJson = null; //받은 json string
    public Dictionary<string, object> packet = new Dictionary<string, object>();

    public bool kdw = false;    //타임아웃 여부.
    public bool ReceivedPacketSucceeded = true;     //클라이언트 에러없이 패킷을 받았는지에 대한 베릴리케이션 여부.    
    public bool process_finished = false;    //응답 처리가 끝났는지 여부.
    public TWNetResult.SuccessCallbackMethod callback_DealWithResp = null;
    public int ReceivedPacketRetcode = TWNetErrorCode.SUCCESS;              //에러 여부를 판단 하는 코드.

    public TWNetResult( string requestMessage )
    {
        requestJson = requestMessage;
    }
    
    // call  update
    public void WaitResponse()
    {
        // Called once per frame. In battle the clock runs only while rbv() is above zero and the
        // state is PLAYING, PLAY_CUTSCENE or BOSS_MOVIE. Each frame adds deltaTime divided by
        // rbv(): with rbv() at 2, a 0.02 s frame adds 0.01, so the 30 timeout takes 60 s.
        if ( Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE )
        {
            if ( Battle.Instance.GetCurSpeedMultifly() > 0f && (Battle.Instance.CurState == Battle.BATTLE_STATE.PLAYING || (Battle.Instance.CurState == Battle.BATTLE_STATE.PLAY_CUTSCENE || Battle.Instance.CurState == Battle.BATTLE_STATE.BOSS_MOVIE ) )  )
                elapsedTime += Time.deltaTime / Battle.Instance.GetCurSpeedMultifly();
        }
        else
            elapsedTime += Time.deltaTime;

        // Delay Indicator Update 
        if ( www != null )
        {
            if ( elapsedTime >= delayIndicatorTime )
            {
                if ( GameUI.IsPlayingNetDelayIndicator == false )
                    GameUI.PlayNetDelayIndicator();
            }

            if ( elapsedTime >= timeoutTime )
            {
                if ( www.isDone == false )
                {
                    StopSendRoutine();
                    FinishRequest();
                    kdw = true;
                }
            }
        }
    }

    void DisposeRequest()
    {
        if ( this.www != null )
        {
            this.www.Dispose();
            this.www = null;
        }
    }

    void FinishRequest()
    {
        //홈으로 나갔다가 에러 발생시 게임정지 상태임으로 예외처리 
        Game.Resume();

        ReleaseRequest();

        kdw = false;
    }

    void TimeoutRequest()
    {
        //홈으로 나갔다가 에러 발생시 게임정지 상태임으로 예외처리 
        Game.Resume();

        DisposeRequest();

        kdw = true;
    }

    void ReleaseRequest()
    {
        this.DisposeRequest();

        TWNetwork.ProcessingPacket = null;
        // Removes the head of the queue, which must be this request. Queue.Dequeue throws if the
        // queue is empty.
        TWNetResult result = TWNetwork.PacketQueue.Dequeue();
        TWNetwork.FailedPacket = this;

        GameUI.StopNetDelayIndicator();
    }

    public void StartRequest()
    {
        // Stopping first keeps at most one send coroutine per request.
        StopSendRoutine();
        StartSendRoutine();
    }

    void StopSendRoutine()
    {
        if( this.sendRoutine != null )
        {
            TWNetwork.Instance.StopCoroutine( this.sendRoutine );
            this.sendRoutine = null;
        }
    }

    void StartSendRoutine()
    {
        this.sendRoutine = this.rph();
        Coroutine handle = TWNetwork.Instance.StartCoroutine( this.sendRoutine );
    }

    //응답을 받았는지 여부.
    public bool isRespond
    {
        get
        {
            return ( this.responseJson != null );
        }
    }

    /// <summary>
    /// 요청 json을 서버에 POST로 보내고, 받은 json을 저장합니다. 지연 표시와 타임아웃은 WaitResponse가 맡습니다.
    /// </summary>
    IEnumerator rph()
    {
        this.www = new WWW( TWServerManager.Server_URL, System.Text.Encoding.UTF8.GetBytes( this.requestJson ) );

        yield return this.www;

        this.sendRoutine = null;

        // 연결 실패는 실패 패킷으로 넘겨 재시도 여부를 묻습니다.
        if ( string.IsNullOrEmpty( this.www.error ) == false )
        {
            FinishRequest();
            yield break;
        }

        this.responseJson = this.www.text;
        DisposeRequest();
    }

    public JSONObject reqPacket
    {
        get
        {
            if( this.requestJson == null )
                return (null);
            return (JSONObjectPool.Get( this.requestJson ));
		}
	}

    public string qpi
    {
        get
        {
            JSONObject jsonObject = reqPacket;
            int serverSequence = 0;
            if ( TWNetwork.PacketQueue.Count > 0 )
            {
                serverSequence = (int)TWNetwork.PacketQueue.Peek().reqPacket.GetField( "seq" ).n;
            }
            else
            {
                serverSequence = TWNetwork.server_Sequence;
            }

            // This getter also writes TWNetwork.sent_Sequence. With seq 7 at the queue head, this
            // request takes 7 and sent_Sequence becomes 6.
            TWNetwork.sent_Sequence = (serverSequence - 1);
            jsonObject.SetField( "seq", serverSequence );
            return jsonObject.ToString();
        }
    }

    public JSONObject respPacket
    {
		get
        {
            if( this.responseJson == null )
                return (null);
            return (JSONObjectPool.Get( this.responseJson ));
        }
    }

    public void RetryProcess()
    {
        // Must run before ReorderQueue increments the queued numbers. With 7 and 8 queued, this
        // request takes 7, the others become 8 and 9, and this one goes first.
        requestJson = qpi;

        // Reset so the delay indicator and the timeout count from the resend.
        elapsedTime = 0f;
        responseJson = null;
        ReceivedPacketSucceeded = true;
        kdw = false;
        process_finished = false;
        
        ReorderQueue();
        
        TWNetwork.ProcessingPacket = this;

        StartRequest();
    }

    /// <summary>
    /// 패킷 큐에 쌓여있는 패킷들의 순서를 조정합니다.
    /// </summary>
    void ReorderQueue()
    {
        // Draining through a temporary queue keeps the original order. On an empty queue, only
        // this request ends up queued.
        Queue<TWNetResult> tempQueue = new Queue<TWNetResult>();

        //결과를 맨 앞에 추가 합니다. 응답이 오면 TWNetwork가 큐의 맨 앞을 꺼냅니다.
        TWNetResult rs = this;
        tempQueue.Enqueue( rs );

        while ( TWNetwork.PacketQueue.Count > 0 )
        {
            TWNetResult result = TWNetwork.PacketQueue.Dequeue();

            int seq = (int)result.reqPacket.GetField( "seq" ).n;
            JSONObject jsonObject = result.reqPacket;
            jsonObject.SetField( "seq", seq + 1 );
            result.requestJson = jsonObject.ToString();

            tempQueue.Enqueue( result );
        }

        //재정렬
        while ( tempQueue.Count > 0 )
            TWNetwork.PacketQueue.Enqueue( tempQueue.Dequeue() );
    }
}
