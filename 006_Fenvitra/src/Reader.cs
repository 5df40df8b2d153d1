/*
 * Runs OCR on a rectangular region of a passport reader's image and returns the recognised text
 * after a fixed cleanup. getOCRValue builds an option list (region, height, spacing,
 * justification, font), asks the reader for an OCR document and pulls a Unicode item from it by
 * path. The raw text then passes through RemoveSpecialCharacters, which filters by the shared
 * static _lookup table, then removeUTFCharacters, which folds accented letters and collapses
 * whitespace. Finally procressString inserts word spaces when the text contains any lowercase
 * letter. The table must be built by alowedCaharcterList before filtering, and getOCRValue
 * rebuilds it on every call.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Fenvitra
{
    class Reader
    {
		/// <summary>
		/// Allow table indexed directly by char code; a true entry keeps that character in
		/// RemoveSpecialCharacters. It is static and shared, and stays null until
		/// alowedCaharcterList runs.
		/// </summary>
		private static bool[] _lookup;
		/// <summary>
		/// a and b give the left and right edges and c and d the top and bottom edges of the
		/// region. Returns null when the document is invalid or nothing was read, the literal
		/// "error" when reading the text item throws a gx exception, and the cleaned text
		/// otherwise.
		/// </summary>
		public static string getOCRValue(int a, int b, int c, int d, int height, int spacewidth, int spacetype, int justification, string font, pr.PassportReader reader)
		{
			string text = null;
			// The table must exist before RemoveSpecialCharacters runs below, or filtering fails
			// and the raw text passes through.
			alowedCaharcterList();
			Log.SaveLogFile("Starting OCR process", OCR.log_flag);
			try
			{
				gx.gxPG4 val2 = default(gx.gxPG4);
				// Corners go round the rectangle as (a,c), (b,c), (b,d), (a,d), each scaled by 16;
				// for example a=10, b=50 gives x1=160 and x2=800.
				val2.x1 = a * 16;
				val2.y1 = c * 16;
				val2.x2 = b * 16;
				val2.y2 = c * 16;
				val2.x3 = b * 16;
				val2.y3 = d * 16;
				val2.x4 = a * 16;
				val2.y4 = d * 16;
				gx.gxVariant val3 = new gx.gxVariant();
				// val4 is reused: each Create overwrites it with the next option before AddItem
				// appends it, and the whole list goes to GetOcr.
				val3.CreateEmptyList(-800522240);
				gx.gxVariant val4 = new gx.gxVariant();
				val4.Create(-804257790, val2);
				val3.AddItem(256, 0u, 0u, val4);
				val4.Create(-800522239, height);
				val3.AddItem(256, 0u, 0u, val4);
				val4.Create(-800522238, spacewidth);
				val3.AddItem(256, 0u, 0u, val4);
				val4.Create(-800522236, spacetype);
				val3.AddItem(256, 0u, 0u, val4);
				val4.Create(-800522237, justification);
				val3.AddItem(256, 0u, 0u, val4);
				val4.Create(-800522235, font);
				val3.AddItem(256, 0u, 0u, val4);
				pr.prDoc val5 = reader.GetOcr(0, 1, 1, val3);
				bool flag = val5.IsValid();
				// An invalid document is disposed and null is returned, the same result as when
				// nothing was read.
				if (!flag)
				{
					Log.SaveLogFile("No OCR data found.",OCR.log_flag);
					val5.Dispose();
					return null;
				}

				try
				{
					int num = 100;
					gx.gxVariant val6 = val5.ToVariant();
					// GetItemByPath fills val7 with the item at this path, and GetUnicode then
					// reads its text, with num as its argument.
					string path = string.Format("C,D={0}/L,D={1}/C,D={2}", -801112063, -801112062, -805306365);
					gx.gxVariant val7 = new gx.gxVariant();
					val6.GetItemByPath(val7, path);
					text = val7.GetUnicode(num);
				}
				catch (gx.gxException ex)
				{
					// Unlike the other failures, this one returns the string "error" instead of
					// null, after disposing the document.
					Log.SaveErrorFile("Error in OCR", ex, OCR.log_flag);
					val5.Dispose();
					return "error";
				}
				// Every exit from the inner block disposes val5 exactly once.
				val5.Dispose();
			}
			catch (Exception ex)
			{
				// Any other exception is logged and swallowed, and execution falls through to the
				// cleanup below, where a null text gives a null result.
				Log.SaveErrorFile("Error while OCR process", ex, OCR.log_flag);
			}
			string result = null;
			bool flag2 = text != null;
			if (flag2)
			{
				result = text;
				Log.SaveLogFile("Raw Value : " + text,OCR.log_flag);
				// Cleanup order matters: filter by the table, then fold accents and trim, and only
				// then test the case, so folded letters are what IsAllUpper sees.
				result = RemoveSpecialCharacters(text);
				result = removeUTFCharacters(result);
				
				bool result1 = IsAllUpper(result);
				if (!result1)
				{
					// Example: "MRSmith" contains lowercase letters, so it becomes "MR Smith"; an
					// all-caps "MRSMITH" is returned as is.
					result = procressString(result);
				}
				Log.SaveLogFile("OCR Value : " + result,OCR.log_flag);
			}
			return result;
		}
		/// <summary>
		/// Inserts a space before each uppercase letter whose next character is neither uppercase
		/// nor a space, then collapses whitespace and trims. Example: "JohnSmith" builds " John
		/// Smith", which becomes "John Smith".
		/// </summary>
		private static string procressString(string str)
		{
			string text = str;
			try
			{
				StringBuilder stringBuilder = new StringBuilder();
				int i = 0;
				while (i < str.Length)
				{
					bool flag = char.IsUpper(str[i]);
					if (flag)
					{
						bool flag2 = i + 1 < str.Length;
						if (flag2)
						{
							// Digits and punctuation count as not uppercase, so "A1" also gets a
							// space before 'A'; at the start of the string the final Trim removes
							// it.
							bool flag3 = !char.IsUpper(str[i + 1]) && str[i + 1] != ' ';
							if (flag3)
							{
								stringBuilder.Append(' ');
							}
						}
					}
					stringBuilder.Append(str[i]);
					i++;
				}
				string input = stringBuilder.ToString();
				// Collapsing is needed because a space already before a capital, as in "John
				// Smith", gets a second one inserted.
				string text2 = Regex.Replace(input, "\\s+", " ");
				return text2.Trim();
			}
			catch (Exception ex)
			{
				Log.SaveErrorFile("Error in processing string", ex,OCR.log_flag);
				// On failure the input is returned trimmed but otherwise unchanged.
				return text.Trim();
			}
		}

		private static void alowedCaharcterList()
		{
			// A new array replaces any earlier table, so repeated calls leave the same contents.
			_lookup = new bool[ushort.MaxValue];

			// Kept: digits, ASCII letters, the codes listed below, and codes 192 through 255
			// except 247.
			for (char ch = '0'; ch <= '9'; ch++)
				_lookup[ch] = true;

			for (char ch = 'A'; ch <= 'Z'; ch++)
				_lookup[ch] = true;
			for (char ch = 'a'; ch <= 'z'; ch++)
				_lookup[ch] = true;

			_lookup[32] = true;
			_lookup[40] = true;
			_lookup[41] = true;
			_lookup[46] = true;
			_lookup[95] = true;
			_lookup[45] = true;
			_lookup[192] = true;
			_lookup[193] = true;
			_lookup[194] = true;
			_lookup[195] = true;
			_lookup[196] = true;
			_lookup[197] = true;
			_lookup[198] = true;
			_lookup[199] = true;
			_lookup[200] = true;
			_lookup[201] = true;
			_lookup[202] = true;
			_lookup[203] = true;
			_lookup[204] = true;
			_lookup[205] = true;
			_lookup[206] = true;
			_lookup[207] = true;
			_lookup[208] = true;
			_lookup[209] = true;
			_lookup[210] = true;
			_lookup[211] = true;
			_lookup[212] = true;
			_lookup[213] = true;
			_lookup[214] = true;
			_lookup[215] = true;
			_lookup[216] = true;
			_lookup[217] = true;
			_lookup[218] = true;
			_lookup[219] = true;
			_lookup[220] = true;
			_lookup[221] = true;
			_lookup[222] = true;
			_lookup[223] = true;
			_lookup[224] = true;
			_lookup[225] = true;
			_lookup[226] = true;
			_lookup[227] = true;
			_lookup[228] = true;
			_lookup[229] = true;
			_lookup[230] = true;
			_lookup[231] = true;
			_lookup[232] = true;
			_lookup[233] = true;
			_lookup[234] = true;
			_lookup[235] = true;
			_lookup[236] = true;
			_lookup[237] = true;
			_lookup[238] = true;
			_lookup[239] = true;
			_lookup[240] = true;
			_lookup[241] = true;
			_lookup[242] = true;
			_lookup[243] = true;
			_lookup[244] = true;
			_lookup[245] = true;
			_lookup[246] = true;
			_lookup[248] = true;
			_lookup[249] = true;
			_lookup[250] = true;
			_lookup[251] = true;
			_lookup[252] = true;
			_lookup[253] = true;
			_lookup[254] = true;
			_lookup[255] = true;
			_lookup[44] = true;
		}

		public static string RemoveSpecialCharacters(string str)
		{
			string text = str;
			try
			{
				char[] array = new char[str.Length];
				int num = 0;
				string text2 = str;
				int i = 0;
				while (i < text2.Length)
				{
					char c = text2[i];
					// The char value is the array index; any character whose entry is false is
					// dropped.
					bool flag = _lookup[c] == true;
					if (flag)
					{
						array[num] = c;
						num++;
					}
					i++;
				}
				// Kept characters are packed at the front of the array, and only the first num are
				// used; a fully filtered input gives an empty string.
				return new string(array, 0, num);
			}
			catch (Exception ex)
			{
				// On any exception, including a null table when this public method runs before
				// alowedCaharcterList, the unfiltered input is returned.
				Log.SaveErrorFile("Error in removal of special characters", ex,OCR.log_flag);
				return text;
			}
		}

		/// <summary>
		/// Only letters are tested, so an empty string or one with no letters, such as "123-45",
		/// counts as all upper.
		/// </summary>
		private static bool IsAllUpper(string input)
		{
			for (int i = 0; i < input.Length; i++)
			{
				bool flag = char.IsLetter(input[i]) && !char.IsUpper(input[i]);
				if (flag)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Replaces each listed character with one ASCII letter and copies all others unchanged,
		/// then collapses whitespace and trims.
		/// </summary>
		private static string removeUTFCharacters(string str)
		{
			string text = str;
			try
			{
				StringBuilder stringBuilder = new StringBuilder();
				int i = 0;
				while (i < str.Length)
				{
					// Each branch tests one character set in turn, and the first match decides the
					// output letter.
					bool flag = str[i] == 'ÿ' || str[i] == 'ý';
					if (flag)
					{
						stringBuilder.Append('y');
					}
					else
					{
						bool flag2 = str[i] == 'þ' || str[i] == 'Þ';
						if (flag2)
						{
							stringBuilder.Append('p');
						}
						else
						{
							bool flag3 = str[i] == 'ü' || str[i] == 'û' || str[i] == 'ú' || str[i] == 'ù';
							if (flag3)
							{
								stringBuilder.Append('u');
							}
							else
							{
								bool flag4 = str[i] == 'ø' || str[i] == 'ö' || str[i] == 'õ' || str[i] == 'ô' || str[i] == 'ó' || str[i] == 'ò' || str[i] == 'ð';
								if (flag4)
								{
									stringBuilder.Append('o');
								}
								else
								{
									bool flag5 = str[i] == 'ñ';
									if (flag5)
									{
										stringBuilder.Append('n');
									}
									else
									{
										bool flag6 = str[i] == 'ï' || str[i] == 'î' || str[i] == 'í' || str[i] == 'ì';
										if (flag6)
										{
											stringBuilder.Append('i');
										}
										else
										{
											bool flag7 = str[i] == 'ë' || str[i] == 'ê' || str[i] == 'é' || str[i] == 'è';
											if (flag7)
											{
												stringBuilder.Append('e');
											}
											else
											{
												bool flag8 = str[i] == 'ç';
												if (flag8)
												{
													stringBuilder.Append('c');
												}
												else
												{
													bool flag9 = str[i] == 'æ' || str[i] == 'å' || str[i] == 'ä' || str[i] == 'ã' || str[i] == 'â' || str[i] == 'á' || str[i] == 'à';
													if (flag9)
													{
														stringBuilder.Append('a');
													}
													else
													{
														bool flag10 = str[i] == 'ß';
														if (flag10)
														{
															// 'ß' becomes uppercase 'B', so "STRAßE" becomes
															// "STRABE" and then passes the IsAllUpper test.
															stringBuilder.Append('B');
														}
														else
														{
															bool flag11 = str[i] == 'Ý';
															if (flag11)
															{
																stringBuilder.Append('Y');
															}
															else
															{
																bool flag12 = str[i] == 'Ü' || str[i] == 'Û' || str[i] == 'Ú' || str[i] == 'Ù';
																if (flag12)
																{
																	stringBuilder.Append('U');
																}
																else
																{
																	bool flag13 = str[i] == 'Ø' || str[i] == 'Ö' || str[i] == 'Õ' || str[i] == 'Ô' || str[i] == 'Ó' || str[i] == 'Ò';
																	if (flag13)
																	{
																		stringBuilder.Append('O');
																	}
																	else
																	{
																		bool flag14 = str[i] == '×';
																		if (flag14)
																		{
																			// '×' maps to uppercase 'X'.
																			stringBuilder.Append('X');
																		}
																		else
																		{
																			bool flag15 = str[i] == 'Ñ';
																			if (flag15)
																			{
																				stringBuilder.Append('N');
																			}
																			else
																			{
																				bool flag16 = str[i] == 'Ð';
																				if (flag16)
																				{
																					stringBuilder.Append('D');
																				}
																				else
																				{
																					bool flag17 = str[i] == 'Ï' || str[i] == 'Î' || str[i] == 'Í' || str[i] == 'Ì';
																					if (flag17)
																					{
																						stringBuilder.Append('I');
																					}
																					else
																					{
																						bool flag18 = str[i] == 'Ë' || str[i] == 'Ê' || str[i] == 'É' || str[i] == 'È';
																						if (flag18)
																						{
																							stringBuilder.Append('E');
																						}
																						else
																						{
																							bool flag19 = str[i] == 'Ç';
																							if (flag19)
																							{
																								stringBuilder.Append('C');
																							}
																							else
																							{
																								bool flag20 = str[i] == 'Æ' || str[i] == 'Å' || str[i] == 'Ä' || str[i] == 'Ã' || str[i] == 'Â' || str[i] == 'Á' || str[i] == 'À';
																								if (flag20)
																								{
																									stringBuilder.Append('A');
																								}
																								else
																								{
																									bool flag35 = str[i] == 'ŧ';
																									if (flag35)
																									{
																										stringBuilder.Append('t');
																									}
																									else
																									{
																										// Characters that match no set, including digits and
																										// spaces, are copied unchanged.
																										stringBuilder.Append(str[i]);
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					i++;
				}
				string input = stringBuilder.ToString();
				// Runs of whitespace become one space and the ends are trimmed, so the later steps
				// and the log see no leading or trailing spaces.
				string text2 = Regex.Replace(input, "\\s+", " ");
				return text2.Trim();
			}
			catch (Exception ex)
			{
				Log.SaveErrorFile("Error In UTF8 characters processing ", ex,OCR.log_flag);
				// On failure the input is returned untrimmed and unmapped.
				return text;
			}
		}
	}
}
