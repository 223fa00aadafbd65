/*
 * Wraps the ADSI Pathname COM object to pull one part out of an ADsPath string. RetriveAdsPathPart
 * loads the whole path into a single static IAdsPathname instance, optionally drops the leaf
 * element, and retrieves the requested format. Every call reuses that one shared instance, so each
 * Set overwrites the path left by the previous call.
 */
using System;
using System.Runtime.InteropServices;

namespace BulkADManager
{
	public partial class AdsPathParser
	{
		private static IAdsPathname adsPath=new Pathname();

		/// <summary>
		/// Values match the ADSI format codes and reach the COM object as unsigned 32-bit integers,
		/// so they must not be renumbered.
		/// </summary>
		public enum ADS_FORMAT_ENUM
		{
			ADS_FORMAT_WINDOWS=1,
			ADS_FORMAT_WINDOWS_NO_SERVER=2,
			ADS_FORMAT_WINDOWS_DN=3,
			ADS_FORMAT_WINDOWS_PARENT=4,
			ADS_FORMAT_X500=5,
			ADS_FORMAT_X500_NO_SERVER=6,
			ADS_FORMAT_X500_DN=7,
			ADS_FORMAT_X500_PARENT=8,
			ADS_FORMAT_SERVER=9,
			ADS_FORMAT_PROVIDER=10,
			ADS_FORMAT_LEAF=11
		}
 
		public enum ADS_SETTYPE_ENUM
		{
			ADS_SETTYPE_FULL=1,
			ADS_SETTYPE_PROVIDER=2,
			ADS_SETTYPE_SERVER=3,
			ADS_SETTYPE_DN=4
		}
 
		/// <summary>
		/// The runtime binds ComImport interface members by declaration order, so these methods
		/// must keep the COM interface's order; the Guid names the interface queried.
		/// </summary>
		[ComImport,
		Guid("D592AED4-F420-11D0-A36E-00C04FB950DC"),
		InterfaceType(ComInterfaceType.InterfaceIsDual)]
		internal interface IAdsPathname
		{
			[System.Security.SuppressUnmanagedCodeSecurity]
			int Set(
				[In, MarshalAs(UnmanagedType.BStr)]  String bstrADsPath,
				[In, MarshalAs(UnmanagedType.U4)] ADS_SETTYPE_ENUM lnSetType);
			int SetDisplayType(
				[In, MarshalAs(UnmanagedType.U4)] int lnDisplayType);
			[System.Security.SuppressUnmanagedCodeSecurity]
			[return: MarshalAs(UnmanagedType.BStr)]
			String Retrieve(
				[In, MarshalAs(UnmanagedType.U4)] ADS_FORMAT_ENUM lnFormatType);
			[return: MarshalAs(UnmanagedType.U4)]
			int GetNumElements();
			[return: MarshalAs(UnmanagedType.BStr)]
			String GetElement(
				[In, MarshalAs(UnmanagedType.U4)] int lnElementIndex);
			void AddLeafElement(
				[In, MarshalAs(UnmanagedType.BStr)] String bstrLeafElement);
			void RemoveLeafElement();
			[return: MarshalAs(UnmanagedType.Interface)]
			Object CopyPath();
			[System.Security.SuppressUnmanagedCodeSecurity]
			[return: MarshalAs(UnmanagedType.BStr)]
			String GetEscapedElement(
				[In, MarshalAs(UnmanagedType.U4)] int lnReserved,
				[In, MarshalAs(UnmanagedType.BStr)] String bstrInStr);
			int EscapedMode
			{
				get;
				[System.Security.SuppressUnmanagedCodeSecurity]set;
			}
		}
 
		/// <summary>
		/// Shorthand that always removes the leaf element.
		/// </summary>
		public static string RetriveAdsPathPart(string connectionString, ADS_FORMAT_ENUM pathPart)
		{	return RetriveAdsPathPart(connectionString,pathPart, true);}

		public static string RetriveAdsPathPart(string connectionString,ADS_FORMAT_ENUM pathPart, bool removeObjectName)
		{
			// An empty string returns "" without touching the shared object.
			if(connectionString.Length==0) 
				return "";
			// Double quotes are stripped before the path is set.
			connectionString=connectionString.Replace("\"","");
			adsPath.Set(connectionString,ADS_SETTYPE_ENUM.ADS_SETTYPE_FULL );
			if(removeObjectName)
				adsPath.RemoveLeafElement();
			return adsPath.Retrieve(pathPart);
		}
	}
}
