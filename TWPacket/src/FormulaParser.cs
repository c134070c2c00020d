/*
 * Computes a formula after filling its placeholders and passing it through parse. A separate
 * helper compares two numbers written in a bracketed condition.
 */
using System;
using System.Text.RegularExpressions;

public partial class FormulaParser
{
	public static double calc(string formula, params object[] parameters)
	{
		string calcStr = formula.Replace(" ", string.Empty);

		try
		{
			// Fills {0}, {1} and so on from parameters. If the format string is malformed, the
			// error is ignored and the unformatted text is kept.
			calcStr = string.Format(calcStr, parameters);
		}
		catch (Exception)
		{
		}

		calcStr = parse(calcStr);

		if (calcStr == string.Empty || calcStr.Length < 9)
			return 0;

		// Keeps everything except the first eight characters and the last one. For example, a
		// 12-character string leaves only characters 8 to 10.
		calcStr = calcStr.Substring(8, calcStr.Length - 9);

		FormulaEvaluator evaluator = new FormulaEvaluator();

		return evaluator.Evaluate(calcStr);
	}

	private static bool conditionalExecution(string condition)
	{
		if (condition.Length < 3)
		{
			return false;
		}

		string subCond = condition.Substring(1, condition.Length - 2);

		// The lazy left group splits at the first run of <, > or =. For example, "(3>=2)" gives 3,
		// >= and 2, and returns true. A failed match leaves the groups empty, so TryParse fails
		// and false is returned.
		Match result = Regex.Match(subCond, @"(.+?)([><=]{1,2})(.+)");
		if (result.Groups.Count != 4)
			return false;

		double left = 0.0;
		double right = 0.0;

		bool ret1 = Double.TryParse(result.Groups[1].Value, out left);
		bool ret2 = Double.TryParse(result.Groups[3].Value, out right);

		if (!ret1 || !ret2 || result.Groups[2].Value.Length == 0)
			return false;

		if (result.Groups[2].Value == ">=" || result.Groups[2].Value == "=>")
		{
			return left >= right ? true : false;
		}
		else if (result.Groups[2].Value == "<=" || result.Groups[2].Value == "=<")
		{
			return left <= right ? true : false;
		}
		else if (result.Groups[2].Value == ">")
		{
			return left > right ? true : false;
		}
		else if (result.Groups[2].Value == "<")
		{
			return left < right ? true : false;
		}
		else
		{
			// Both = and == reach this branch as equality.
			return left == right ? true : false;
		}
	}
}
