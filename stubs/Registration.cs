// Stand-in for the registration service, which is not part of this code. It never registers the
// product: GetRegistrationStatus answers trial (unregistered) unless a test's own call sets another
// status, and OfferRegisterProduct refuses, changing nothing and showing no dialog.
using System.Windows.Forms;

namespace SystemUtilities
{
	public enum REGISTRATION_STATUS
	{
		STATUS_REGISTRATION_IS_VALID,
		STATUS_REGISTRATION_IS_TRIAL,
		STATUS_REGISTRATION_IS_EXPIRED
	}

	/// <summary>
	/// Only passed along to OfferRegisterProduct.
	/// </summary>
	public class ProductRegisterCodes
	{
	}

	public class RegistrationManager
	{
		private REGISTRATION_STATUS m_status = REGISTRATION_STATUS.STATUS_REGISTRATION_IS_TRIAL;

		/// <summary>
		/// For tests only; nothing outside the tests calls it.
		/// </summary>
		public void SetStatusForTest(REGISTRATION_STATUS status)
		{
			m_status = status;
		}

		public REGISTRATION_STATUS GetRegistrationStatus()
		{
			return m_status;
		}

		public void OfferRegisterProduct(IWin32Window owner, ProductRegisterCodes codes)
		{
		}
	}
}
