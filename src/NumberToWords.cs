/// <summary>
/// Writes a whole number in English words with a capital first letter, e.g. 3 as "Three" and 21 as
/// "Twenty-one".
/// </summary>
public static class NumberToWords
{
    /// <summary>
    /// Indexed by value from 0 to 19, so BelowThousand uses it both for the hundreds digit and for
    /// any remainder under twenty.
    /// </summary>
    private static readonly string[] Units =
    {
        "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
        "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen"
    };

    /// <summary>
    /// Indexed by the tens digit; the first two entries stay empty because 0 to 19 come from Units.
    /// </summary>
    private static readonly string[] Tens =
    {
        "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety"
    };

    /// <summary>
    /// Indexed by group position; billions is the highest an int reaches, even for int.MinValue.
    /// </summary>
    private static readonly string[] Scales = { "", " thousand", " million", " billion" };

    public static string Convert(int number)
    {
        // Negating as a long keeps int.MinValue from overflowing.
        string words = number < 0 ? "minus " + Words(-(long)number) : Words(number);
        return char.ToUpper(words[0]) + words.Substring(1);
    }

    private static string Words(long number)
    {
        if (number == 0) return Units[0];

        string words = "";
        // Groups are read from the lowest up and each is put in front of what came before. For
        // example, 1,005 gives "five", then "one thousand five", so no "and" joins the groups.
        for (int scale = 0; number > 0; scale++, number /= 1000)
        {
            int group = (int)(number % 1000);
            if (group == 0) continue;
            words = BelowThousand(group) + Scales[scale] + (words.Length > 0 ? " " + words : "");
        }
        return words;
    }

    private static string BelowThousand(int number)
    {
        string words = number >= 100 ? Units[number / 100] + " hundred" : "";
        number %= 100;
        if (number == 0) return words;
        // For example, 121 gives "one hundred and twenty-one".
        if (words.Length > 0) words += " and ";

        if (number < 20) return words + Units[number];
        return words + Tens[number / 10] + (number % 10 > 0 ? "-" + Units[number % 10] : "");
    }
}
