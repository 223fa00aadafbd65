/*
 * Reads a delimited text file of directory objects into rows of key-value tables, then walks those
 * rows for import. ParseADObjects sends the header line to FillADObjectPropertyNames, which finds
 * the column names and the delimiter. It then splits each data line, calling SplitCSVString only
 * when the line holds a quote, and stores one Hashtable per row in ImportData. ImportADObjects
 * needs that ImportData filled first: it takes the destination path from the first row's adspath
 * column through AdsPathParser, then reads objectguid from every row. All static methods log
 * through one shared static logger.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Windows.Forms;
using SystemUtilities;

namespace BulkADManager
{
	public class ADImportManager
	{
		/// <summary>
		/// m_keysArray keeps the header column names in file order, and m_ADObjects keeps one
		/// Hashtable per data line keyed by those names.
		/// </summary>
		public class ImportData
		{
			public ArrayList m_ADObjects = new ArrayList();
			public ArrayList m_keysArray = new ArrayList();
			public ImportData(){}
		}

		public ADImportManager()
		{}

		public static bool ImportADObjects(ImportData importData, ADManager adManager)
		{
			// An empty list logs a warning and returns false before any row is read.
			if(importData.m_ADObjects.Count==0)
			{
				m_logger.WriteToLog(LogLevel.WARNING , "There are no objects for import!");
				return false;
			}

			// The destination is read from the first row alone, so that row must hold an adspath
			// key; an empty value stops the import with false.
			Hashtable rowPropertiesHashtable = (Hashtable)importData.m_ADObjects[0];
			string path = rowPropertiesHashtable["adspath"].ToString();
				
			if(path.Length==0)
			{
				m_logger.WriteToLog(LogLevel.WARNING , "There is no the way to determine the destination domain!");
				return false;
			}	
			
			AdsPathParser.RetriveAdsPathPart(path,AdsPathParser.ADS_FORMAT_ENUM.ADS_FORMAT_X500 );

			int objectsCount = importData.m_ADObjects.Count;
			string ADObjectGuid = "";
			
			// Every row is read for objectguid, so each row must hold that key.
			for(int i=0;i<objectsCount;i++)
			{
				rowPropertiesHashtable = (Hashtable)importData.m_ADObjects[i];
				ADObjectGuid = rowPropertiesHashtable["objectguid"].ToString();
			}
			return true;
		}

		private SystemUtilities.HighPerformanceTimer m_timer = new SystemUtilities.HighPerformanceTimer();

		private static SystemUtilities.Logger m_logger = new SystemUtilities.Logger("ActiveDirectoryImport");


		public static ImportData ParseADObjects(string filePath)
		{
			int index = 0;
			string line="";			
			ImportData importData = null;
			StreamReader sr = null;
			try
			{    
				// Files are decoded as Windows-1251, so text saved in another encoding, such as
				// UTF-8, gives wrong characters for non-ASCII values.
				System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("windows-1251");
				sr = new StreamReader(filePath,encoding);
				if(sr==null)
				{
					throw new Exception("Could not open the file \""+filePath+"\" for parsing.");
				}
			
				importData = new ImportData();
				line = sr.ReadLine();//parse the first line
				// Starts as ';', but FillADObjectPropertyNames replaces it with the first header
				// character that is neither letter nor digit; for example, header cn,name,mail
				// gives ','.
				char delimiter=';';
				//fill the vector with active directory objects property names
				if(!FillADObjectPropertyNames(line,ref importData.m_keysArray,ref delimiter))
				{
					throw new Exception("Could not parse the AD object properties names.");
				}
				// ArrayList.IndexOf uses string equality, so the header must hold lowercase cn and
				// name exactly, and a one-column header can never pass.
				if(importData.m_keysArray.IndexOf("cn")==-1 ||
					importData.m_keysArray.IndexOf("name")==-1)
				{
					throw new Exception("The source file doesn't contain the Active Directory objects!!!");
				}

				Hashtable rowProperties = null;
				string[] rowValues =null;
				char[] delimiterChars = new char[1];
				delimiterChars[0] = delimiter;
				//parse next line, where are the data
					
				while((line = sr.ReadLine())!=null)
				{
					// Lines with no quote use a plain split; only quoted lines go through the
					// placeholder scan.
					if(!line.Contains(@""""))
					{
  						rowValues = line.Split(delimiterChars);
					}
					else
					{
						rowValues = SplitCSVString(line,delimiter);					
					}

					if(rowValues==null)
					{
						m_logger.WriteToLog(LogLevel.ERROR , "Import error. Some errors occur while splitting the line \""+line+"\"");
					}
					else
					{
						rowProperties = new Hashtable();
						index =0;
					
						// Values are matched to keys by position: a short row gets "" for missing
						// trailing columns, and extra values are dropped; for example, keys
						// cn;name;mail with row Ann;Ann B store mail as "".
						for(;index < importData.m_keysArray.Count; index++)
						{
							if(index < rowValues.Length)
							{
								rowProperties[importData.m_keysArray[index]]=rowValues[index];
							}
							else
							{
								rowProperties[importData.m_keysArray[index]]="";
							}
						}		

						importData.m_ADObjects.Add(rowProperties);
				
					}
				}
			}
			catch(Exception exc)
			{
				// Any failure, including a missing file or bad header, is logged as fatal and
				// rethrown, so callers get an exception rather than null; the reader is still
				// closed in finally.
				m_logger.WriteToLog(LogLevel.FATAL , "Some error occurs during parsing AD objects!!! ",exc);					
				throw exc;
			}
			finally
			{
				if(sr!=null)
				{
					sr.Close();
				}
			}
			return importData;			
		}

		/// <summary>
		/// Hides delimiters inside quotes behind a token, splits, then restores them; doubled
		/// quotes become one quote, but enclosing quotes stay in the values, for example x;"1;2";y
		/// with ';' gives x, "1;2" and y.
		/// </summary>
		private static string[] SplitCSVString(string csvString,char delimiter)
		{
			// Doubled quotes are swapped out first so they do not flip inQuotes below.
			csvString = csvString.Replace("\"\"","RALDERO_QUOTER");
			bool inQuotes = false;
			int index=0;
			for(;index<csvString.Length;index++)
			{
				if(csvString[index]==delimiter)
				{
					if(inQuotes)
					{
						// The inserted token holds no quote, so scanning on through its characters
						// leaves inQuotes unchanged.
						csvString = csvString.Remove(index,1);						
						csvString = csvString.Insert(index,"RALDERO_DELIMITER" );
					}		
				}
				if(csvString[index]=='"')
				{
					inQuotes = !inQuotes;
				}
			}
			char[] delimiterChars = new char[1];
			delimiterChars[0] = delimiter;
			string[] values = csvString.Split(delimiterChars);
			for(int i=0;i<values.Length;i++)
			{
				if(values[i].Contains("RALDERO_DELIMITER"))
				{
					values[i]=values[i].Replace("RALDERO_DELIMITER",delimiter.ToString());
				}
				if(values[i].Contains("RALDERO"))
				{
					values[i]=values[i].Replace("RALDERO_QUOTER","\"");
				}
			}
			return values;
		}

		/// <summary>
		/// Fill the keys array from the first line
		/// </summary>
		private static bool FillADObjectPropertyNames(string lineToParse,ref ArrayList keysArray,ref char delimiter)
		{
			// A null header, as from an empty file, returns false, which ParseADObjects turns into
			// an exception.
			if(lineToParse==null)
			{
				m_logger.WriteToLog(LogLevel.ERROR , "Could not extract the property names for Active Directory objects. The line for parsing is null.");
				return false;
			}

			//determine the delimeter
			bool delimeterFound = false;
			// Any non-alphanumeric character counts, including space, hyphen or underscore, so a
			// header name like display_name would be split at '_'.
			foreach (char symbol in lineToParse)
			{
				if(!Char.IsDigit(symbol) && !Char.IsLetter(symbol))
				{
					delimiter = symbol;
					delimeterFound = true;							
					break;
				}
			}
			if(!delimeterFound)
			{
				//the maximum keys are 1, delimiter doesn't matter !!!
				delimiter = '\n';
			}

			//parse the line
			char[] delimiterChars = new char[1]; 
			delimiterChars[0] =  delimiter;
			string[] keys = lineToParse.Split(delimiterChars);

			foreach(string key in keys)
			{
				keysArray.Add(key);
			}

			// Split always returns at least one element, so this is false only on the null path
			// above.
			return  keysArray.Count!=0;
		}
	
	}
}
