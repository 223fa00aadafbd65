/*
 * Base Windows form that ties the product's registration status to a limited-functionality flag
 * and logs environment details when built. The logging constructor creates the logger and dumps
 * assembly and system information; without it, m_logger stays null and both registration methods
 * return early. m_registrationManager must also be assigned before those methods do anything. The
 * register menu handler offers registration when the product is not yet valid, then rechecks the
 * restriction.
 */
using BulkADManager;
using SystemUtilities;
using System;
using System.Windows.Forms;

namespace BaseApplication { 
public class BaseApplicationForm : Form
{
    protected string m_feedbackLink = "";
    protected HighPerformanceTimer m_timer = new HighPerformanceTimer();

    /// <summary>
    /// Starts true, so features stay limited until CheckProductRestriction sees a valid
    /// registration.
    /// </summary>
    protected bool m_limitedFunctionality = true;
    protected int  m_rowsFromAD_RegLimit = 10;
    protected ADManager m_ADManager;

    protected RegistrationManager m_registrationManager;
    protected static string m_productGuid  = "";
    protected static string m_purchaseLink = "";
    protected static object m_locker = new object();

    protected DomainInfoForm   m_domainInfoForm;

    protected Logger m_logger;
    protected ProductRegisterCodes m_productRegCodes; 
 
    public BaseApplicationForm() 
    {
    }
    public BaseApplicationForm(string loggerPrefix) 
    {

        m_logger = new Logger(loggerPrefix);
        m_logger.DumpAssemplyInformation();
        SystemInfo.DumpSystemInfo(m_logger);
    }
    protected bool CheckProductRestriction()
    {
        // A missing manager or logger yields false, the same result as an expired registration.
        if (m_registrationManager == null || m_logger == null)
            return false;

        REGISTRATION_STATUS res = m_registrationManager.GetRegistrationStatus();

        if (res == REGISTRATION_STATUS.STATUS_REGISTRATION_IS_EXPIRED)
        {
            m_logger.WriteToLog(LogLevel.LOGLEVEL_INFO, "The product registration is expired.");
            return false;
        }
        else if (res == REGISTRATION_STATUS.STATUS_REGISTRATION_IS_TRIAL)
        {
            m_limitedFunctionality = true;
            m_logger.WriteToLog(LogLevel.LOGLEVEL_DEV, "The product has the trial period.");
        }
        else if (res == REGISTRATION_STATUS.STATUS_REGISTRATION_IS_VALID)
        {
            m_limitedFunctionality = false;
        }
        // Every status except expired returns true; statuses other than trial or valid leave
        // m_limitedFunctionality unchanged.
        return true;
    }
    protected void ProcessRegisterToolStripMenuItemClick(object sender, EventArgs e) 
    {

        if (m_registrationManager == null || m_logger == null)
            return;

        REGISTRATION_STATUS res = m_registrationManager.GetRegistrationStatus();

        if (res == REGISTRATION_STATUS.STATUS_REGISTRATION_IS_VALID)
        {
            MessageBox.Show(this, "The product was already registered.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        else
        {
            m_registrationManager.OfferRegisterProduct(this, m_productRegCodes);

            // Refreshes m_limitedFunctionality after a possible registration; the returned value
            // is ignored.
            CheckProductRestriction();
        }
    }
    
}
}
