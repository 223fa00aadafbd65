// Stand-in for the ADSI Pathname COM object, which this machine lacks (there is no COM here). It
// does the work of the members AdsPathParser calls: Set with ADS_SETTYPE_FULL, RemoveLeafElement
// and Retrieve, after the ADSI documentation of ADS_FORMAT_ENUM. The other members throw
// NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BulkADManager
{
	public partial class AdsPathParser
	{
		/// <summary>
		/// Set splits a full path into a provider, an optional server and DN elements, which it
		/// keeps leaf-first with their escapes intact. RemoveLeafElement drops the first of those
		/// elements. Retrieve rebuilds the requested format from that shared state: for Windows
		/// formats it reverses the elements and joins them with '/', for X.500 formats it joins
		/// them with ','. For parent formats it leaves out the leaf.
		/// </summary>
		internal class Pathname : IAdsPathname
		{
			private string m_provider = "";
			private string m_server = "";
			// The DN's elements as written, escapes included; the leaf comes first.
			private List<string> m_elements = new List<string>();

			/// <summary>
			/// Takes PROVIDER://server/DN or PROVIDER://DN; the part before the first '/' is a
			/// server when it holds no '='.
			/// </summary>
			public int Set(string bstrADsPath, ADS_SETTYPE_ENUM lnSetType)
			{
				int start = bstrADsPath.IndexOf("://");
				if(lnSetType!=ADS_SETTYPE_ENUM.ADS_SETTYPE_FULL || start==-1)
					throw new NotSupportedException("Could not set the path \""+bstrADsPath+"\".");
				m_provider = bstrADsPath.Substring(0,start);
				string dn = bstrADsPath.Substring(start+3);
				int slash = dn.IndexOf('/');
				string head = slash==-1 ? dn : dn.Substring(0,slash);
				m_server = "";
				if(!head.Contains("="))
				{
					m_server = head;
					dn = slash==-1 ? "" : dn.Substring(slash+1);
				}

				m_elements.Clear();
				StringBuilder element = new StringBuilder();
				for(int index=0;index<dn.Length;index++)
				{
					if(dn[index]==',')
					{
						m_elements.Add(element.ToString());
						element.Length = 0;
						continue;
					}
					element.Append(dn[index]);
					if(dn[index]=='\\' && index+1<dn.Length)
						element.Append(dn[++index]);
				}
				if(dn.Length!=0)
					m_elements.Add(element.ToString());
				return 0;
			}

			public void RemoveLeafElement()
			{
				m_elements.RemoveAt(0);
			}

			public string Retrieve(ADS_FORMAT_ENUM lnFormatType)
			{
				bool windows = lnFormatType<=ADS_FORMAT_ENUM.ADS_FORMAT_WINDOWS_PARENT;
				IEnumerable<string> elements = m_elements;
				if(lnFormatType==ADS_FORMAT_ENUM.ADS_FORMAT_X500_PARENT || lnFormatType==ADS_FORMAT_ENUM.ADS_FORMAT_WINDOWS_PARENT)
					elements = elements.Skip(1);
				if(windows)
					elements = elements.Reverse();
				string dn = string.Join(windows ? "/" : ",", elements);

				switch(lnFormatType)
				{
					case ADS_FORMAT_ENUM.ADS_FORMAT_WINDOWS:
					case ADS_FORMAT_ENUM.ADS_FORMAT_WINDOWS_PARENT:
					case ADS_FORMAT_ENUM.ADS_FORMAT_X500:
					case ADS_FORMAT_ENUM.ADS_FORMAT_X500_PARENT:
						return m_provider+"://"+(m_server.Length==0 ? "" : m_server+"/")+dn;
					case ADS_FORMAT_ENUM.ADS_FORMAT_WINDOWS_NO_SERVER:
					case ADS_FORMAT_ENUM.ADS_FORMAT_X500_NO_SERVER:
						return m_provider+"://"+dn;
					case ADS_FORMAT_ENUM.ADS_FORMAT_WINDOWS_DN:
					case ADS_FORMAT_ENUM.ADS_FORMAT_X500_DN:
						return dn;
					case ADS_FORMAT_ENUM.ADS_FORMAT_SERVER:
						return m_server;
					case ADS_FORMAT_ENUM.ADS_FORMAT_PROVIDER:
						return m_provider;
					case ADS_FORMAT_ENUM.ADS_FORMAT_LEAF:
						return m_elements.Count==0 ? "" : m_elements[0];
				}
				throw new NotSupportedException("Unknown path format "+lnFormatType+".");
			}

			public int SetDisplayType(int lnDisplayType) { throw new NotSupportedException(); }
			public int GetNumElements() { throw new NotSupportedException(); }
			public string GetElement(int lnElementIndex) { throw new NotSupportedException(); }
			public void AddLeafElement(string bstrLeafElement) { throw new NotSupportedException(); }
			public object CopyPath() { throw new NotSupportedException(); }
			public string GetEscapedElement(int lnReserved, string bstrInStr) { throw new NotSupportedException(); }
			public int EscapedMode
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}
		}
	}
}
