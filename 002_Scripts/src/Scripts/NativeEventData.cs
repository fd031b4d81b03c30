// NativeEventData: the events that the native toolkits' answers (AndroidToolkitManager, NativeToolkitManager) leave for the game to read and clear.
using System.Collections.Generic;

public class NativeEventData
{
	private Dictionary<string, NativeEvent_Unit> m_lEvent = new Dictionary<string, NativeEvent_Unit>();
	private int m_bluetoothRevision = 0;			// 블루투스 수신 데이터 번호 ("data"+번호)

	private NativeEventData(){}		// singleton
	private static NativeEventData m_instance = new NativeEventData();
	private static readonly object padlock = new object();
	public static NativeEventData I
	{
		get
		{
			lock( padlock )
			{
				return m_instance;
			}
		}
	}

	// 이벤트 추가 - 같은 이벤트의 같은 변수는 처음 값이 남는다 (NativeEvent_Unit.AddParam).
	public void AddEvent( string eventName, string varName, int var )
	{
		lock( padlock ) { GetOrCreate( eventName ).AddParam( varName, var ); }
	}

	public void AddEvent( string eventName, string varName, bool var )
	{
		lock( padlock ) { GetOrCreate( eventName ).AddParam( varName, var ); }
	}

	public void AddEvent( string eventName, string varName, string var )
	{
		lock( padlock ) { GetOrCreate( eventName ).AddParam( varName, var ); }
	}

	public void ClearEvent( string eventName )
	{
		lock( padlock ) { m_lEvent.Remove( eventName ); }
	}

	public bool IsEventOccur( string eventName )
	{
		lock( padlock ) { return m_lEvent.ContainsKey( eventName ); }
	}

	// 이벤트 하나 (없으면 null)
	public NativeEvent_Unit GetEvent( string eventName )
	{
		lock( padlock )
		{
			NativeEvent_Unit unit;
			if( m_lEvent.TryGetValue( eventName, out unit ) ) return unit;
			return null;
		}
	}

	// 이벤트의 문자열 변수들 (복사본, 없으면 빈 목록)
	public Dictionary<string, string> GetParamList_String( string eventName )
	{
		lock( padlock )
		{
			NativeEvent_Unit unit;
			if( m_lEvent.TryGetValue( eventName, out unit ) ) return new Dictionary<string, string>( unit.GetEventList_String() );
			return new Dictionary<string, string>();
		}
	}

	public void IncreaseBluetoothRevision()
	{
		lock( padlock ) { ++m_bluetoothRevision; }
	}

	public int BLUETOOTH_REVISION
	{
		get { lock( padlock ) { return m_bluetoothRevision; } }
	}

	private NativeEvent_Unit GetOrCreate( string eventName )
	{
		NativeEvent_Unit unit;
		if( !m_lEvent.TryGetValue( eventName, out unit ) )
		{
			unit = new NativeEvent_Unit();
			m_lEvent.Add( eventName, unit );
		}
		return unit;
	}
}
