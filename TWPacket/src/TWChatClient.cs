/*
 * TCP client that frames outgoing packets as a 2-byte big-endian total length, a 2-byte big-endian
 * protocol and a payload, and rebuilds incoming packets on Unity's main thread. Connect starts an
 * async connect. On success a read loop runs on callback threads and appends each received chunk
 * to a shared accumulation stream under a lock. Update takes at most one complete packet per frame
 * from that stream and passes it, protocol included, to the receive callback. Sending needs
 * BeginPack, then Pack calls, then EndPack, then SendPacket, in that order.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using System.IO;
using System.Runtime.CompilerServices;

#pragma warning disable 169, 219, 414

public sealed class TWChatClient : MonoBehaviour
{
    /// <summary>
    /// Capacity of the write buffer and of the read buffer that BeginRecv fills; a chunk larger
    /// than this throws in OnReadCallback.
    /// </summary>
    private const int MAX_BUFFER_SIZE = 4096;
    private const int PACKET_LENGTH_SIZE = 2;
    private const int PACKET_PROTOCOL_SIZE = 2;
    private const int PACKET_HEADER_SIZE = PACKET_LENGTH_SIZE + PACKET_PROTOCOL_SIZE;

    private TcpClient m_tcpClient = null;

    BinaryWriter m_writer;
    BinaryReader m_reader;
    BinaryReader m_pcbReader;

    System.Action m_onConnected;
    System.Action<byte[]> m_onRecved;

    //객체의 동기화 되는 코드를 정의한다.
    //lock문이 접근할때, Monitor 객체는 Enter, Exit를 잠근다.
    private bool m_callbackConnected = false;
    /// <summary>
    /// Guards only the writes of m_callbackConnected from the connect callback thread and
    /// ConnectComplete.
    /// </summary>
    private object m_lockConnectVal = new object();

    private bool m_isInited = false; // Initialize를 여러번 실행하지 못하게 하기 위해 추가

    //Singleton
    private static TWChatClient instance = null;
    public static TWChatClient Instance
    {
        get
        {
            if (instance == null)
            {
                // Found lazily on the "Messenger" child of the common UI, not assigned in Awake.
                instance = GameUI.uiCommonUI.transform.Find("Messenger").GetComponent<TWChatClient>();
            }
            return instance;
        }
    }

    public void ConnectComplete() // RestartBootstrapSubState에서 소켓 연결 완료 후 호출
    {
        // The flag is set by OnConnectCallback, so IsCallbackedConnected reads true between a
        // successful connect and this call.
        SetCallbackConnected(false); // 다시 연결 중 상태도 초기화

        if (m_onConnected != null)
        {
            m_onConnected();
        }
    }

    void Awake()
    {
        Initialize();
    }

    void Update()
    {
        //Nagle Algorithm으로 인해서 Recv는 Send주기보다 딜레이되는 일이 종종 발생한다.
        if (!IsConnected)
            return;

        MemoryStream recvStream = (MemoryStream)m_pcbReader.BaseStream;
        byte[] bytes = null;

        // TryEnter keeps the main thread from blocking while the read callback holds the lock; a
        // busy stream is simply tried again next frame.
        if (Monitor.TryEnter(m_pcbReader))
        {
            try
            {
                int size = (int)recvStream.Length;
                if (size < PACKET_LENGTH_SIZE)
                    return;

                recvStream.Position = 0;
                // The length field is big-endian and counts the whole packet, including this field
                // itself.
                int packetLength = System.Net.IPAddress.NetworkToHostOrder(m_pcbReader.ReadInt16());
                // For an incomplete packet the position is put back at the end, so the read
                // callback's next Write appends instead of overwriting buffered bytes.
                if (size < packetLength)
                {
                    //패킷의 완성이 안되었으니 다음에 다시 처리
                    recvStream.Position = size;
                    return;
                }
                if (packetLength < PACKET_PROTOCOL_SIZE)
                    return;

                // Reads the protocol and payload after the length field. For a packetLength of 10
                // that is 8 bytes, and any remaining bytes stay buffered.
                bytes = m_pcbReader.ReadBytes(packetLength - PACKET_PROTOCOL_SIZE);

                int remain = size - packetLength;
                if (remain < 0)
                    remain = 0;

                //나머지는 다음에...
                if (remain > 0)
                {
                    // Leftover bytes from the next packet are moved to the front and the stream is
                    // cut to their length, leaving the position at the end for appends.
                    byte[] bytesRemained = m_pcbReader.ReadBytes(remain);
                    recvStream.Position = 0;
                    recvStream.Write(bytesRemained, 0, remain);
                }

                recvStream.SetLength(remain);
            }
            finally
            {
                Monitor.Exit(m_pcbReader);
            }
        }

        // The callback runs after the lock is released, so a slow handler does not hold up the
        // read thread.
        if (bytes != null)
        {
            if (m_onRecved != null)
            {
                m_onRecved(bytes);
            }
        }
    }

    public void Initialize()
    {
        if (m_isInited) // 초기화 확인
        {
            return;
        }

        m_isInited = true;

        // Accumulation stream for received bytes; it has no fixed capacity and grows as chunks
        // arrive.
        m_pcbReader = new BinaryReader(new MemoryStream());

        m_writer = new BinaryWriter(new MemoryStream());
        MemoryStream writeStream = (MemoryStream)m_writer.BaseStream;
        writeStream.Capacity = MAX_BUFFER_SIZE;

        m_reader = new BinaryReader(new MemoryStream());
        MemoryStream readStream = (MemoryStream)m_reader.BaseStream;
        readStream.Capacity = MAX_BUFFER_SIZE;
        // Setting Length matters because MemoryStream reads stop at Length; without it, ReadBytes
        // in OnReadCallback would return nothing.
        readStream.SetLength(MAX_BUFFER_SIZE);
    }

    void SetCallbackConnected(bool val)
    {
        lock (m_lockConnectVal)
        {
            m_callbackConnected = val;
        }
    }

    public bool IsCallbackedConnected { get { return m_callbackConnected; } }

    /// <summary>
    /// Counts as connected only when the TcpClient and its socket both report Connected.
    /// </summary>
    public bool IsConnected
    {
        get
        {
            if (m_tcpClient == null)
                return false;

            lock (m_tcpClient)
            {
                if (m_tcpClient.Client == null)
                    return false;

                if (m_tcpClient.Connected)
                {
                    if (m_tcpClient.Client.Connected)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    public void SetConnectCallback(System.Action callback)
    {
        m_onConnected = callback;
    }

    public void SetRecvCallback(System.Action<byte[]> callback)
    {
        m_onRecved = callback;
    }

    /// <summary>
    /// Empties the buffer, reserves two bytes for the length, and writes the protocol in network
    /// byte order.
    /// </summary>
    public void BeginPack(ushort protocol)
    {
        if (!IsConnected)
            return;

        MemoryStream stream = (MemoryStream)m_writer.BaseStream;
        stream.SetLength(0);

        long packetSize = m_writer.Seek(0, SeekOrigin.Begin);
        m_writer.Write((ushort)0); // 예약 공간
        m_writer.Write(System.Net.IPAddress.HostToNetworkOrder((Int16)protocol));
    }

    /// <summary>
    /// Overwrites the reserved field with the total size including the 4-byte header, so a 6-byte
    /// payload gives 10.
    /// </summary>
    public void EndPack()
    {
        if (!IsConnected)
            return;

        MemoryStream stream = (MemoryStream)m_writer.BaseStream;

        long packetSize = m_writer.Seek(0, SeekOrigin.Begin);
        m_writer.Write(System.Net.IPAddress.HostToNetworkOrder((Int16)stream.Length));
    }

    public void SendPacket()
    {
        if (!IsConnected)
            return;

        NetworkStream stream = m_tcpClient.GetStream();
        MemoryStream buf = (MemoryStream)m_writer.BaseStream;
        // ToArray copies the packet, so the next packet can be built while this one is still
        // being sent. Only Length bytes are sent.
        byte[] bufferArray = buf.ToArray();
        int length = (int)buf.Length;

        try
        {
            // BeginWrite is passed the copied array as its state, and errors raised while starting
            // the send are swallowed.
            stream.BeginWrite(bufferArray, 0, length, new System.AsyncCallback(OnSendCallback), bufferArray);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// These Pack methods use BinaryWriter's little-endian encoding, unlike the big-endian header
    /// fields.
    /// </summary>
    public void PackInt64(Int64 val) { m_writer.Write(val); }

    public void PackInt32(Int32 val) { m_writer.Write(val); }

    public void PackInt16(Int16 val) { m_writer.Write(val); }

    public void PackChar(char val) { m_writer.Write(val); }

    public void PackChars(char[] val) { m_writer.Write(val); }

    public void PackUInt64(UInt64 val) { m_writer.Write(val); }

    public void PackUInt16(UInt16 val) { m_writer.Write(val); }

    public void PackUInt32(UInt32 val) { m_writer.Write(val); }

    public void PackByte(byte val) { m_writer.Write(val); }

    public void PackBytes(byte[] val) { m_writer.Write(val); }

    public void Connect(string ip, int port)
    {
        try
        {
            // Clearing under the lock keeps bytes left over from a previous connection from being
            // parsed as new packets.
            lock (m_pcbReader)
            {
                m_pcbReader.BaseStream.SetLength(0);
            }

            m_tcpClient = new TcpClient();

            // Linger on with a zero timeout makes Close reset the connection and drop unsent data
            // instead of waiting.
            LingerOption lo = new LingerOption(true, 0);
            m_tcpClient.LingerState = lo;
            m_tcpClient.BeginConnect(ip, port, new System.AsyncCallback(OnConnectCallback), null);

        }
        catch (System.Exception)
        {
        }
    }

    public void Disconnect()
    {
        if (m_tcpClient == null)
            return;

        try
        {
            m_tcpClient.Close();
        }
        catch (System.Exception)
        {
        }
    }

    void BeginRecv()
    {
        if (!IsConnected)
            return;

        NetworkStream stream = m_tcpClient.GetStream();
        MemoryStream recv_buf = (MemoryStream)m_reader.BaseStream;
        // Reads straight into m_reader's own backing array, up to its capacity of 4096 bytes.
        byte[] bufferArray = recv_buf.GetBuffer();
        int Length = recv_buf.Capacity;

        try
        {
            stream.BeginRead(bufferArray, 0, Length, new System.AsyncCallback(OnReadCallback), bufferArray);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Runs on a callback thread. Success sets the flag that ConnectComplete later clears and
    /// starts the read loop, while a failure is reported through
    /// TWMessenger.isCatchedExceptionConnect.
    /// </summary>
    void OnConnectCallback(System.IAsyncResult result)
    {
        try
        {
            m_tcpClient.EndConnect(result);
            SetCallbackConnected(true);

            BeginRecv();


        }
        catch (System.Exception)
        {
            TWMessenger.isCatchedExceptionConnect = true;
        }
    }

    void OnSendCallback(System.IAsyncResult result)
    {
        if (!IsConnected)
            return;

        try
        {
            NetworkStream stream = m_tcpClient.GetStream();
            stream.EndWrite(result);
        }
        catch (System.Exception)
        {
        }
    }

    void OnReadCallback(System.IAsyncResult result)
    {
        if (!m_tcpClient.Connected)
            return;

        try
        {
            NetworkStream stream = m_tcpClient.GetStream();
            Int32 recvSize = stream.EndRead(result);

            if (recvSize > 0)
            {
                if (recvSize > MAX_BUFFER_SIZE)
                {
                    string exceptionMsg = string.Format("recv packet size too bigger({0}bytes) than MAX_PACK_SIZE({1}bytes)", recvSize, MAX_BUFFER_SIZE);
                    throw new System.Exception(exceptionMsg);
                }

                // The chunk is copied from the read buffer and written at the accumulator's
                // current position, which Update keeps at the end.
                lock (m_pcbReader)
                {
                    m_reader.BaseStream.Position = 0;
                    byte[] data = m_reader.ReadBytes(recvSize);
                    m_pcbReader.BaseStream.Write(data, 0, recvSize);
                }
            }

            // The callback thread waits 500 ms before reading again, so at most two chunks are
            // taken per second and data waits in the socket meanwhile.
            System.Threading.Thread.Sleep(500);
            BeginRecv();
        }
        catch (System.Exception)
        {
        }
    }
}
