/*
 * Tests BaseApplicationForm through a subclass that exposes its protected members, reading the log
 * file named by each form's prefix to see what it wrote. Each test uses its own prefix and deletes
 * that file first, so assertions see only lines written during the test.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using BaseApplication;
using SystemUtilities;
using Xunit;

public class BaseApplicationFormTests
{
    // Sets m_registrationManager as a tool does.
    class ToolForm : BaseApplicationForm
    {
        public ToolForm(string loggerPrefix, bool withRegistration) : base(loggerPrefix)
        {
            // Leaving the manager null lets a test see the check fail.
            if (withRegistration)
                m_registrationManager = new RegistrationManager();
            m_productRegCodes = new ProductRegisterCodes();
        }
        public RegistrationManager Registration { get { return m_registrationManager; } }
        public bool Limited { get { return m_limitedFunctionality; } }
        public bool Check() { return CheckProductRestriction(); }
        public void Register() { ProcessRegisterToolStripMenuItemClick(this, EventArgs.Empty); }
    }

    static string LogOf(string prefix)
    {
        return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, prefix + ".log"));
    }

    static string FreshPrefix(string prefix)
    {
        // File.Delete does nothing when the file is absent, so a first run works too.
        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, prefix + ".log"));
        return prefix;
    }

    [Fact]
    public void ConstructorWritesAssemblyAndSystemInformation()
    {
        // The constructor alone writes these lines; nothing else is called before reading the log.
        using (new ToolForm(FreshPrefix("FormStart"), true))
        {
            string log = LogOf("FormStart");
            Assert.Contains("Assembly: ", log);
            Assert.Contains("OS version: " + Environment.OSVersion, log);
            Assert.Contains("Machine name: " + Environment.MachineName, log);
        }
    }

    [Fact]
    public void CheckProductRestrictionFollowsRegistrationStatus()
    {
        using (var noRegistration = new ToolForm(FreshPrefix("FormNoRegistration"), false))
            Assert.False(noRegistration.Check());

        using (var form = new ToolForm(FreshPrefix("FormCheck"), true))
        {
            // The same form is driven through three statuses: expired fails and logs, valid clears
            // the limited flag, and trial sets it.
            form.Registration.SetStatusForTest(REGISTRATION_STATUS.STATUS_REGISTRATION_IS_EXPIRED);
            Assert.False(form.Check());
            Assert.Contains("[LOGLEVEL_INFO] The product registration is expired.", LogOf("FormCheck"));

            form.Registration.SetStatusForTest(REGISTRATION_STATUS.STATUS_REGISTRATION_IS_VALID);
            Assert.True(form.Check());
            Assert.False(form.Limited);

            form.Registration.SetStatusForTest(REGISTRATION_STATUS.STATUS_REGISTRATION_IS_TRIAL);
            Assert.True(form.Check());
            Assert.True(form.Limited);
        }
    }

    [Fact]
    public void RegisterDuringTrialIsRefusedAndChecksAgain()
    {
        using (var form = new ToolForm(FreshPrefix("FormRegister"), true))
        {
            // A new RegistrationManager reports trial, so the check logs the trial line once.
            // Register then refuses and runs the check again, which logs the line a second time,
            // hence the count of two.
            form.Check();
            form.Register();

            Assert.Equal(2, Regex.Matches(LogOf("FormRegister"), "The product has the trial period.").Count);
            Assert.True(form.Limited);
            Assert.Equal(REGISTRATION_STATUS.STATUS_REGISTRATION_IS_TRIAL, form.Registration.GetRegistrationStatus());
        }
    }
}
