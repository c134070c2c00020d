using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;



/// <summary>
/// TW dual key dictionary.
/// </summary>
public class TWDualKeyDictionary < A, B, V > 
{
	private Dictionary < TWDualKey < A, B >, V > m_dicItem	= new Dictionary < TWDualKey< A, B>, V>();

	// 파일에서 TWDualKeyDictionary를 생성
	public static TWDualKeyDictionary < A, B, V > TWCreateDualDictionary ( string strPath, char chSplitToken = '|' ) 
	{
		// The first line is a header. Column 0 of each later row is key A, and header cell i is
		// key B for column i. For example, header "id|x|y" and row "7|a|b" give (7,"x")="a" and
		// (7,"y")="b". A missing resource yields an empty dictionary.
		TWDualKeyDictionary< A, B, V > twDualKeyDictionary = new TWDualKeyDictionary< A, B, V >();
		
		TextAsset textAsset	= (TextAsset)Game.contents.Load( strPath, typeof(TextAsset) );
		if ( textAsset == null )
		{
			return twDualKeyDictionary;
		}
		
		StringReader stringReader	= new StringReader ( textAsset.text );
		
		string[] strHead = stringReader.ReadLine().Split ( chSplitToken );

		Int32 dCnt = 0;
		
		string strBuff = stringReader.ReadLine();
		
		while ( strBuff != null )
		{		
			
			string[] strSplitString = strBuff.Split( chSplitToken );
			
			string strKeyA	= strSplitString[0];
			
			for ( int i = 1 ; i < strSplitString.Length && i < strHead.Length ; ++i )
			{
				// 문서로 작성 된 개행문자(\n)에 대해서 처리를 할 수 없기 때문에, 해당 형태로 표현 한 것을 개행 문자로 바꾸어줌.
				String strItem = strSplitString[i];
				strItem = strItem.Replace ( "\\n", "\n" );
				
				// 이미 자료가 들어가 있을 경우 정보를 갱신하지 않기 위해서 건너뜀.
				if ( twDualKeyDictionary.TWContainsWithDualKey ( TWCreate ( ( A )Convert.ChangeType ( strKeyA, typeof(A) ),  ( B )Convert.ChangeType ( strHead[i], typeof(B) ) ) ) == true )
				{
					continue;
				}
				
				
				// Convert.ChangeType throws if a cell cannot be converted to A, B or V. TWAdd
				// skips existing keys, so the first row with a key wins.
				twDualKeyDictionary.TWAdd ( TWCreate ( ( A )Convert.ChangeType ( strKeyA, typeof(A) ),  ( B )Convert.ChangeType ( strHead[i], typeof(B) ) ), ( V )Convert.ChangeType ( strItem, typeof(V) ) );
			}	
			strBuff = stringReader.ReadLine ();
			dCnt++;
		}
		
		
		// Every cell has been converted and stored by now, so the text asset is no longer needed.
		Game.contents.UnloadAsset ( textAsset );		
		
		return twDualKeyDictionary;
	}
	
	// dual key(해쉬 값)를 만들고 절대 같은 값이 되지 않도록 하기 위해 사용
	private static TWDualKey< A, B > TWCreate ( A A, B B )
	{
		// A pair where both parts are default becomes null. Every public method then treats it as
		// absent: select and delete return default, insert and add do nothing, contains returns
		// false.
		if ( A.Equals(default(A)) && B.Equals(default(B)) )
		{
			return null;
		}	
		
		return new TWDualKey< A, B > ( A, B );
	}
	
	public V TWSelect ( A A, B B )
	{
		return this.TWSelect ( TWDualKeyDictionary< A, B, V >.TWCreate( A, B ) );
	}
	
	// 해당하는 인자에 맞는 문자열을 반환함.
	private V TWSelect( TWDualKey< A, B > twDualKey )
	{
		if ( twDualKey == null )
		{
			return default(V);
		}
		
		if ( m_dicItem.ContainsKey ( twDualKey ) == false )
		{
			return default(V);
		}
		
		return m_dicItem[twDualKey];
	}
	
	public void TWInsert ( A A, B B, V V  )
	{
		this.TWInsert( TWDualKeyDictionary< A, B, V >.TWCreate( A, B), V );
	}
	
	/// <summary>
	/// 해당하는 인자에 맞는 string을 입력하는 함수.<br/>
	/// 이미 같은 키 값이 있으면 현재 값으로 대체합니다.
	/// </summary>
	/// <param name='twDualKey'>
	/// 입력할 dualKey
	/// </param>
	/// <param name='Value'>
	/// 입력할 값
	/// </param>
	private void TWInsert( TWDualKey< A, B > twDualKey, V Value )
	{
		// Default values are never stored, so default(V) from TWSelect can only mean "not found".
		if ( twDualKey == null || Value.Equals(default(V)) )
		{
			return;
		}
		
		// Insert overwrites an existing entry, unlike TWAdd, which keeps the old one.
		if ( m_dicItem.ContainsKey ( twDualKey ) == true )
		{
			m_dicItem[twDualKey] = Value;
		}
		else
		{
			m_dicItem.Add ( twDualKey, Value );
		}
	}

	public void TWAdd ( A A, B B, V V  )
	{
		TWAdd( TWDualKeyDictionary< A, B, V >.TWCreate( A, B), V );
	}
	
	/// <summary>
	/// 해당하는 인자에 맞는 string을 입력하는 함수.<br/>
	/// 이미 같은 키 값이 있으면 입력하지 않습니다.
	/// </summary>
	/// <param name='twDualKey'>
	/// 입력할 dualKey
	/// </param>
	/// <param name='Value'>
	/// 입력할 값
	/// </param>
	private void TWAdd( TWDualKey< A, B > twDualKey, V Value )
	{
		if ( twDualKey == null || Value.Equals(default(V)) )
		{
			return;
		}
		
		if ( m_dicItem.ContainsKey ( twDualKey ) == true )
		{
			return;
		}
	
		m_dicItem.Add ( twDualKey, Value );
	}	
	
	public V TWDelete ( A A, B B)
	{
		return TWDelete( TWDualKeyDictionary< A, B, V >.TWCreate ( A, B ) );
	}
	
	private V TWDelete( TWDualKey< A, B > twDualKey )
	{
		if ( twDualKey == null )
		{
			return default(V);
		}
			
		if ( m_dicItem.ContainsKey ( twDualKey ) == false )
		{
			return default(V);
		}	
		
		V strReturn		= m_dicItem[twDualKey];
		bool bResult	= m_dicItem.Remove ( twDualKey );	
		return strReturn;
	}
	
	public void TWClearData ()
	{
		m_dicItem.Clear ();
	}
	
	public bool TWContainsWithDualKey ( A A, B B )
	{
		return this.TWContainsWithDualKey ( TWDualKeyDictionary< A, B, V >.TWCreate( A, B ) );
	}
	
	// 해당하는 Dual Key에 맞는 문자열이 있는지 확인
	private bool TWContainsWithDualKey( TWDualKey < A, B > twDualKey )
	{
		if ( twDualKey == null )
		{
			return false;	
		}
		
		return m_dicItem.ContainsKey ( twDualKey );	
	}
	
	public bool TWContainsWithString ( V Value )
	{
		if ( Value.Equals(default(V)) )
		{
			return false;
		}
		
		return m_dicItem.ContainsValue ( Value );
	}
	
	/// <summary>
	/// Each access builds a fresh list, so changing it leaves the dictionary untouched.
	/// </summary>
	public List< TWDualKey < A, B > > TWKeyGroup
	{
		get 
		{
			List< TWDualKey < A, B > > twKeyGroup = new List< TWDualKey < A, B > >();
						
			foreach ( TWDualKey < A, B > twKey in m_dicItem.Keys )
			{
				twKeyGroup.Add ( twKey );
			}		
			
			return twKeyGroup;		
		}
	}
		
	public List < V > TWValueGroup
	{
		get 
		{
			List< V > strValueGroup = new List< V >();
						
			foreach ( V strValue in m_dicItem.Values )
			{
				strValueGroup.Add ( strValue );
			}		
			
			return strValueGroup;		
		}
	}
	
	public class TWDualKey < T, K >
	{
		public T First;
		public K Second;
		
		public TWDualKey ( T first, K second )
		{
			this.First = first;
			this.Second = second;
		}		
		
		// Hash 값을 정의 해 주지 않으면 TWDualKey에 담아서 방문하려는 곳에 같은 값이 담기지 않고
		// 계속 다른 자리에 자리하게 됨. 그러므로 반드시 Hashcode 값을 정의 해 주어야 함.
		public override int GetHashCode ()
		{
			if ( First.Equals(default(T)) && Second.Equals(default(K)) )
			{
				return 0;
			}	
			
			// Equal First and Second always give the same product, as Equals requires; part hashes
			// 3 and 5 give 15.
			return First.GetHashCode() * Second.GetHashCode();
		}
	
        public override bool Equals(object otherObject) 
		{
			// A null or non-key argument fails the cast and compares unequal.
			TWDualKey< T, K > twKey = otherObject as TWDualKey < T, K >;
			return twKey != null && twKey.First.Equals( First ) && twKey.Second.Equals( Second );
        }	
	}
}
