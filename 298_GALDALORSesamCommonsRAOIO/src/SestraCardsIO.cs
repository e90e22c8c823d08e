using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
  public static class SestraCardsIO
  {
    /// <summary>
    /// Reads the sestra input file.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    public static SestraCard[] ReadSestraInputFile(StreamReader reader)
    {
      Lohi lohiTemplate = new Lohi();
      Seas seasTemplate = new Seas();
      Frlo frloTemplate = new Frlo();
      Lcom lcomTemplate = new Lcom();

      List<SestraCard> sestraCards = new List<SestraCard>();
      List<String> lines = new List<String>();

      while (!reader.EndOfStream)
      {
        String line = reader.ReadLine();
        if (line == null)
          continue;
        // Lines shorter than four characters make Substring throw.
        String now = line.Substring(0, 4);

        if (now == lohiTemplate.Name || now == seasTemplate.Name || now == frloTemplate.Name || now == lcomTemplate.Name)
        {
          if (lines.Count == 0)
            lines.Add(line);
          else
          {
            sestraCards.Add(ParseOneSestraInputCard(lines.ToArray()));
            lines.Clear();
            lines.Add(line);
          }
        }
        else if (now == "    ")
          lines.Add(line);
      }

      // Flushes the last card, which has no following header to trigger it.
      if (lines.Count > 0)
      {
        String now = lines[0].Substring(0, 4);
        if (now == lohiTemplate.Name || now == seasTemplate.Name || now == frloTemplate.Name || now == lcomTemplate.Name)
          sestraCards.Add(ParseOneSestraInputCard(lines.ToArray()));
      }

      return sestraCards.ToArray();
    }

    /// <summary>
    /// Parses the one sestra input card.
    /// </summary>
    /// <param name="lines">The lines.</param>
    /// <returns></returns>
    public static SestraCard ParseOneSestraInputCard(String[] lines)
    {
      SestraCard sestraCard = new SestraCard();
      String now = lines[0].Substring(0, 4);
      // An unknown name returns a default card with null Name and Data.
      switch (now)
      {
        case "FRLO":
        case "LCOM":
        case "SEAS":
          sestraCard = ParseCardType1(lines);
          break;
        case "LOHI":
          sestraCard = ParseCardType2(lines);
          break;
      }
      return sestraCard;
    }

    /// <summary>
    /// Parses the card type1.
    /// </summary>
    /// <param name="lines">The lines.</param>
    /// <returns></returns>
    public static SestraCard ParseCardType1(String[] lines)
    {
      List<Double> data = new List<Double>();
      String name = lines[0].Substring(0, 4);
      // Columns 5-9 of the first line hold the card number as data[0].
      String value = lines[0].Substring(5, 5);
      data.Add(Convert.ToDouble(value, CultureInfo.InvariantCulture));
      foreach (String line in lines)
      {
        // Fields are 10 wide from column 10 onward. Example: a 40-character line gives 3 values,
        // from columns 10, 20 and 30. A partial trailing field is ignored.
        int valuesInCurrentLine = line.Length / 10 - 1;
        for (int i = 1; i <= valuesInCurrentLine; i++)
        {
          value = line.Substring(10 * i, 10);
          if (value.Trim() == String.Empty)
            data.Add(0.0);
          else
          {
            try
            {
              data.Add(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
              String debug = String.Format("Not recognized as number: {0}", value);
              // Unparseable fields become 0.0 so that later field positions do not shift.
              data.Add(0.0);
            }
          }
        }
      }
      SestraCard result = new SestraCard{
        Name = name,
        Data = data.ToArray(),
        CardFormat = SestraCardFormat.Type1
      };
      return result;
    }

    /// <summary>
    /// Parses the card type2.
    /// </summary>
    /// <param name="lines">The lines.</param>
    /// <returns></returns>
    public static SestraCard ParseCardType2(String[] lines)
    {
      List<Double> data = new List<Double>();
      String name = lines[0].Substring(0, 4);
      foreach (String line in lines)
      {
        // The first 9 fields are 5 wide (columns 5-49). Past column 50 the fields are 10 wide.
        // Example: a 70-character line gives 9 + 2 = 11 slots.
        int slots = line.Length <= 50 ? line.Length / 5 - 1 : 9 + (line.Length - 50) / 10;
        for (int i = 0; i < slots; i++)
        {
          String value = i < 9 ? line.Substring(5 * (i+1), 5) : line.Substring(50 + 10 * (i-9), 10);
          if (value.Trim() == String.Empty)
            data.Add(0.0);
          else
          {
            try
            {
              data.Add(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
              String debug = String.Format("Not recognized as number: {0}", value);
              data.Add(0.0);
            }
          }
        }
      }
      SestraCard result = new SestraCard
      {
        Name = name,
        Data = data.ToArray(),
        CardFormat = SestraCardFormat.Type2
      };
      return result;
    }

    /// <summary>
    /// Writes the one sestra input card.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="card">The card.</param>
    public static void WriteOneSestraInputCard(StreamWriter writer, SestraCard card)
    {
      switch (card.CardFormat)
      {
        case SestraCardFormat.Type1:
          WriteOneSestraInputCardType1(writer, card);
          break;
        case SestraCardFormat.Type2:
          WriteOneSestraInputCardType2(writer, card);
          break;
      }
    }

    /// <summary>
    /// Writes the one sestra input card type1.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="card">The card.</param>
    public static void WriteOneSestraInputCardType1(StreamWriter writer, SestraCard card)
    {
      // FRLO 1 1.0 0.8000 1.0000
      // 12345678901234567890123451234567890123451234567890123451234567890123451234567890
      //  CARD NA CARD NR   VALUE PL VALUE PL VALUE PL VALUE PL VALUE PL VALUE PL VALUE PL
      //           1.000E+00 0.000E+00 0.000E+00 0.000E+00 0.000E+00 0.000E+00 0.000E+00

      String headingLine = String.Format(CultureInfo.InvariantCulture, "{0,4} {1,5:F1}", card.Name, card.Data[0]);
      String paddingLine = String.Format(CultureInfo.InvariantCulture, "     {0,5:F1}", 0.0); // static
      // Data[0] goes in the heading and the rest are split 7 per line. Example: 10 values leave 9,
      // which gives two lines of 7 and 2.
      int lines = (card.Data.Length - 1) / 7;
      int remainder = card.Data.Length - 1 - lines * 7;
      lines += remainder > 0 ? 1 : 0;

      int slot = 1;
      for (int i = 0; i < lines; i++)
      {
        // When the remainder is 0, lines was not incremented, so the last line is a full one of 7
        // slots; only a nonzero remainder shortens it.
        int slotsInThisLine = i == lines - 1 && remainder > 0 ? remainder : 7;
        // Continuation lines start with a blank name and a 0.0 card number, which keeps the
        // 10-wide columns aligned with the heading.
        String line = i == 0 ? headingLine : paddingLine;
        for (int j = 0; j < slotsInThisLine; j++)
        {
          line += String.Format(CultureInfo.InvariantCulture, "{0:0.000E+00}", card.Data[slot]).PadLeft(10);
          slot++;
        }
        writer.WriteLine(line);
      }
    }

    /// <summary>
    /// Writes the one sestra input card type2.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="card">The card.</param>
    public static void WriteOneSestraInputCardType2(StreamWriter writer, SestraCard card)
    {
      // LOHI 1 1.0 2.0000E+01 0.0000E+00 2.000E+00
      //0123456790123456790123456790123456790123456790123456
      //    CARD     VALUE     VALUE     VALUE
      int dataLen = card.Data.Length;
      int slotCounter = 0;
      String line = String.Format(CultureInfo.InvariantCulture, "{0,4} ", card.Name);
      for (int i = 0; i < dataLen; i++)
      {
        // Matches ParseCardType2: the first nine values are written 5 wide, and any further values
        // are written 10 wide in exponent form.
        if (i < 9)
          line += String.Format(CultureInfo.InvariantCulture, "{0,5:F1}", card.Data[slotCounter]);
        else
          line += String.Format(CultureInfo.InvariantCulture, "{0:0.000E+00}", card.Data[slotCounter]).PadLeft(10);
        slotCounter++;
      }
      writer.WriteLine(line);
    }
  }
}
