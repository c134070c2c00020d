/*
 * Evaluates an arithmetic expression string to a double by rewriting its text. Evaluate normalises
 * the input, then keeps replacing the innermost parenthesised group with the text that reduce
 * returns until no parentheses remain, and reduces what is left. reduce runs cos, sin, power,
 * division, multiplication, subtraction and addition passes in that fixed order. Each pass
 * rewrites matching operand pairs into their result, formatted with the invariant culture.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

public class FormulaEvaluator
{
	private const string pi = "3.141592";

	/// <summary>
	/// Matches an innermost group, one whose contents hold no parentheses, plus any letters
	/// directly before it; group 2 is the contents. For "2*(3+4)" the letters group is empty and
	/// group 2 is "3+4".
	/// </summary>
	private readonly Regex calculationRegex = new Regex(@"([a-z]*)\(([^\(\)]+)\)(\^|!?)", RegexOptions.Compiled);
	private readonly Regex cosRegex = new Regex(@"cos(-?\d+\.?\d*)", RegexOptions.Compiled);
	private readonly Regex sinRegex = new Regex(@"sin(-?\d+\.?\d*)", RegexOptions.Compiled);
	/// <summary>
	/// Each operand pattern allows a leading minus, so a negative result from an earlier step can
	/// still be used as an operand.
	/// </summary>
	private readonly Regex powerRegex = new Regex(@"(-?\d+\.?\d*)\^(-?\d+\.?\d*)", RegexOptions.Compiled);
	private readonly Regex multiplyRegex = new Regex(@"(-?\d+\.?\d*)\*(-?\d+\.?\d*)", RegexOptions.Compiled);
	private readonly Regex divisionRegex = new Regex(@"(-?\d+\.?\d*)/(-?\d+\.?\d*)", RegexOptions.Compiled);
	private readonly Regex additionRegex = new Regex(@"(-?\d+\.?\d*)\+(-?\d+\.?\d*)", RegexOptions.Compiled);
	private readonly Regex subtractionRegex = new Regex(@"(-?\d+\.?\d*)-(-?\d+\.?\d*)", RegexOptions.Compiled);

	public FormulaEvaluator ()
	{
	}

	/// <summary>
	/// Parsing uses the invariant culture, so the decimal separator is always a dot. The text is
	/// lower-cased before "pi" is substituted.
	/// </summary>
	public double Evaluate(string calculationString)
	{
		//remove spaces
		calculationString = calculationString.Replace(" ", String.Empty).ToLower().Replace("pi", pi);

		//evaluate parentheses
		Match match = calculationRegex.Match(calculationString);
		while (match.Success)
		{
			// A function prefix stays in place, so "cos(0)" becomes "cos0" and is resolved later
			// by cosRegex. Replace rewrites every identical group at once.
			calculationString = calculationString.Replace("(" + match.Groups[2].Value + ")", reduce(match.Groups[2].Value));
			match = calculationRegex.Match(calculationString);
		}

		// Example: "2*(3+4)" becomes "2*7", and reducing that gives "14", which parses to 14.
		return Convert.ToDouble(reduce(calculationString), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Because subtraction runs before addition, "1+2-3" becomes "1+-1" and then 0, which still
	/// agrees with left-to-right evaluation.
	/// </summary>
	private string reduce(string calculationString)
	{
		if (calculationString.IndexOf("cos") != -1)
		{
			calculationString = reduce(this.cosRegex, calculationString, m =>
			{
				double value = Convert.ToDouble((Math.Cos(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture))));
				return value.ToString(CultureInfo.InvariantCulture);
			});
		}
		if (calculationString.IndexOf("sin") != -1)
		{
			calculationString = reduce(this.sinRegex, calculationString, m =>
			{
				double value = Convert.ToDouble(Math.Sin(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture)));
				return value.ToString(CultureInfo.InvariantCulture);
			});
		}

		//evaluate power
		if (calculationString.IndexOf("^") != -1)
		{
			calculationString = reduce(this.powerRegex, calculationString, m =>
			{
				double value = Convert.ToDouble(Math.Pow(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture),
														 Convert.ToDouble(m.Groups[2].Value, CultureInfo.InvariantCulture)));
				return value.ToString(CultureInfo.InvariantCulture);
			});
		}

		//evaluate division
		if (calculationString.IndexOf("/") != -1)
		{
			calculationString = reduce(this.divisionRegex, calculationString, m =>
			{
				double value = Convert.ToDouble(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture) /
												Convert.ToDouble(m.Groups[2].Value, CultureInfo.InvariantCulture));
				return value.ToString(CultureInfo.InvariantCulture);
			});
		}

		//evaluate multiplication
		if (calculationString.IndexOf("*") != -1)
		{
			calculationString = reduce(this.multiplyRegex, calculationString, m =>
			{
				double value = Convert.ToDouble(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture) *
												Convert.ToDouble(m.Groups[2].Value, CultureInfo.InvariantCulture));
				return value.ToString(CultureInfo.InvariantCulture);
			});
		}
		
		//evaluate subtraction
		if (calculationString.IndexOf("-") != -1)
		{
			calculationString = reduce(this.subtractionRegex, calculationString, m =>
			{
				double value = Convert.ToDouble(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture) -
												Convert.ToDouble(m.Groups[2].Value, CultureInfo.InvariantCulture));
				return value.ToString(CultureInfo.InvariantCulture);
			});
		}
		
		//evaluate addition
		if (calculationString.IndexOf("+") != -1)
		{
			calculationString = reduce(this.additionRegex, calculationString, m =>
			{
				double value = Convert.ToDouble(Convert.ToDouble(m.Groups[1].Value, CultureInfo.InvariantCulture) +
												Convert.ToDouble(m.Groups[2].Value, CultureInfo.InvariantCulture));
				return value.ToString(CultureInfo.InvariantCulture);
			});
		}

		return calculationString;
	}

	/// <summary>
	/// Collects the matches in the current text, replaces each one, then recurses to pick up pairs
	/// the replacements created. For "2*3*4", the first call yields "6*4" and the recursive call
	/// yields "24". It returns when no match is left.
	/// </summary>
	private static string reduce(Regex regex, string calculationString, Func<Match, string> func)
	{
		MatchCollection matches = regex.Matches(calculationString);
		if (matches.Count == 0)
		{
			return calculationString;
		}

		for (int i = 0; i < matches.Count; i++)
		{
			// The replacement swaps every occurrence of the matched text, not only the occurrence
			// at this match's position.
			calculationString = calculationString.Replace(matches[i].Groups[0].Value, func(matches[i]));
		}

		calculationString = reduce(regex, calculationString, func);

		return calculationString;
	}
}
