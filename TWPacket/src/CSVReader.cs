using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System.IO;
using System.Linq;

/// <summary>
/// Every reader here returns null when the asset cannot be loaded.
/// </summary>
public class CSVReader
{
	// 텍스트 에셋을 불러온다.
	private static TextAsset LoadTextAsset(string _file)
	{
		TextAsset _textAsset = ( TextAsset )Game.contents.Load(_file, typeof( TextAsset ) );
		if ( _textAsset == null ) return null;

		return _textAsset;
	}

	// ------------------- LOCAL PARSER -----------------------
	// CSV 불러오기
	// CSV 파일을 불러와 2차원 배열에 내용을 담아낸다.
	// 따옴표 등 영문이 아닌 기타 문자의 유/무에 의한 영향을 받지 않는다.
	// 참고사이트
	// [CSV 불러오기 소개]
	//  http://forum.unity3d.com/threads/simple-csv-reader.204263/
	// [CSV 파일 Parsing Library]
	// (array) http://dev.naver.com/projects/csvparser/scm/git/naver-csvparser.git
	// (dictionary) http://csvparser.codeplex.com/downloads/get/606436
	public static string[,] Load(string _file)
	{
		TextAsset _textAsset = ( TextAsset )Game.contents.Load(_file, typeof( TextAsset ) );
		if ( _textAsset == null ) return null;

		// The grid is indexed [column, row].
		string[,] _grid = SplitCsvGrid(_textAsset.text);
		DebugPrintToLog(_grid);
		Game.contents.UnloadAsset(_textAsset);
		return _grid;
	}

	public static void DebugPrintToLog(string[,] p_Grid)
	{
		//DebugLog Testing
		string _sStr = string.Empty;
		for (var _y = 0; _y < p_Grid.GetUpperBound(1); _y++)
		{
			for (var _x = 0; _x < p_Grid.GetUpperBound(0); _x++)
			{
				_sStr += p_Grid[_x, _y];
				_sStr += "|";
			}
			_sStr += "\n";
		}
	}

	private static string[,] SplitCsvGrid(string _csvText)
	{
		string _text = _csvText;
		// Splits on '\n' only. A trailing '\r' is kept in the line, and the field regex leaves it
		// out. A quoted field that spans lines is split apart.
		string[] _lines = _text.Split("\n"[0]);

		// Stores the dimensions of Array
		int _width = 0;

		for (int i = 0; i < _lines.Length; i++)
		{
			string[] _row = SplitCsvLine(_lines[i]);
			// The first pass only measures the widest row, so the grid can be sized.
			_width = Mathf.Max(_width, _row.Length);
		}

		// Creates a new Array
		String[,] _tableGrid = new String[_width + 1, _lines.Length + 1];
		// The grid has one spare column and row. Cells beyond a short row stay null. For example,
		// 3 lines with at most 4 fields give a 5x4 grid.
		for (int y = 0; y < _lines.Length; y++)
		{
			string[] _row = SplitCsvLine(_lines[y]);

			for (int x = 0; x < _row.Length; x++)
			{
				_tableGrid[x, y] = _row[x];
				// Remove Escaped Quotes
				_tableGrid[x, y] = _tableGrid[x, y].Replace("\"\"", "\"");
			}
		}
		return _tableGrid;
	}
	private static string[] SplitCsvLine(string _line)
	{
		// Each match is one field: an empty one ahead of a comma, a quoted one with its quotes
		// stripped, or an unquoted run. With ExplicitCapture only the named group x is captured,
		// so x is group 1.
		return (from Match m in Regex.Matches(_line,
			@"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
			RegexOptions.ExplicitCapture)
				let _x = m.Groups[1].Value //[1] the split partten is defined as **m.groups["x"]** in **Regex**
				select _x
		   ).ToArray();
	}



	// ------------- REMOTE PARSER -------------------
	// CSV 불러오기
	// remote file을 받아와 list<dictionary>에 내용을 담아낸다.
	// 따옴표 등 영문이 아닌 기타 문자의 유/무에 의한 영향을 받지 않는다.
	// 참고사이트
	// [CSV 불러오기 소개]
	//  http://forum.unity3d.com/threads/simple-csv-reader.204263/
	// [CSV 파일 Parsing Library]
	// (array) http://dev.naver.com/projects/csvparser/scm/git/naver-csvparser.git
	// (dictionary) http://csvparser.codeplex.com/downloads/get/606436
	public static List<Dictionary<string, string>> ParseCSVtext(string _file, char _separate = ',')
	{
		List<Dictionary<string, string>> _parseList = new List<Dictionary<string, string>>();

		TextAsset _textAsset = ( TextAsset )Game.contents.Load( _file, typeof( TextAsset ) );
		if ( _textAsset == null ) return null;

		var sr = new StringReader(_textAsset.text);
		// The first line is the header, and the text must have one.
		var _headerLine = sr.ReadLine().Split(_separate);

		for (var _line = sr.ReadLine(); _line != null; _line = sr.ReadLine())
		{
			var _sArr = _line.Split(_separate);
			var _dic = new Dictionary<string, string>();
			for (var i = 0; i < _sArr.Length; ++i)
			{
				var _s = _sArr[i];

				// Empty fields are skipped, so a row holds only its non-empty columns. A row whose
				// fields are all empty is dropped.
				if (_s == string.Empty || _s == null)
					continue;
				
				// A literal backslash-n in the data becomes a real newline.
				_s = _s.Replace("\\n", "\n");
				
				// Rows may not have more fields than the header. A repeated header name makes Add
				// throw.
				_dic.Add(_headerLine[i], _s);
			}

			if (_dic.Count > 0)
			{
				_parseList.Add(_dic);
			}

		}
		Game.contents.UnloadAsset(_textAsset);
		return _parseList;
	}


	public static JSONObject ParseCSVtext2(string _file, char _separator = ',')
	{
		JSONObject _parseList = JSONObjectPool.Get(JSONObject.Type.ARRAY);

		TextAsset _textAsset = ( TextAsset )Game.contents.Load( _file, typeof( TextAsset ) );
		if ( _textAsset == null ) return null;

		var sr = new StringReader(_textAsset.text);
		var _headerLine = sr.ReadLine().Split(_separator);		
		if ( _headerLine.Length == 0 )
			return null;

		// Compares every header pair and returns null on any repeated name, which keeps the later
		// Add from throwing.
		for ( int i = 0; i < _headerLine.Length - 1; ++i )
		{
			string _inputStr = _headerLine[i];
			for ( int j = i + 1; j < _headerLine.Length; ++j )
			{
				if ( _inputStr == _headerLine[j] )
					return null;
			}			
		}

		for (var _line = sr.ReadLine(); _line != null; _line = sr.ReadLine())
		{
			var _sArr = _line.Split(_separator);
			var _dic = new Dictionary<string, string>();
			for (var i = 0; i < _sArr.Length; ++i)
			{
				var _s = _sArr[i];

				if (_s == string.Empty || _s == null)
					continue;

				_s = _s.Replace("\\n", "\n");

				_dic.Add(_headerLine[i], _s);
			}

			if (_dic.Count > 0)
			{
				_parseList.Add(JSONObjectPool.Get(_dic));
			}

		}
		Game.contents.UnloadAsset(_textAsset);
		return _parseList;
	}
}
