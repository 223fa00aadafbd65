/*
 * Runs a form whose constructor gates the import on CheckProductRestriction, then parses and
 * imports the argument's file and shows counts, column names and the import result in a read-only
 * box. Any exception from either step becomes a message in the box instead of escaping the
 * constructor.
 */
using System;
using System.Windows.Forms;
using BaseApplication;
using BulkADManager;
using SystemUtilities;

// A tool window built on both parts: it checks the registration, then imports the file given as
// its argument and shows what was read.
public class ExampleForm : BaseApplicationForm
{
    public ExampleForm(string importFilePath) : base("Example")
    {
        // Set before the check, which fails without a registration manager.
        m_registrationManager = new RegistrationManager();
        m_productRegCodes = new ProductRegisterCodes();

        var menu = new MenuStrip();
        menu.Items.Add("Register", null, ProcessRegisterToolStripMenuItemClick);
        var text = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        // The fill box is added before the menu, so the menu docks at the top first and the box
        // takes only the space below it.
        Controls.Add(text);
        Controls.Add(menu);
        MainMenuStrip = menu;
        Width = 600;
        Height = 300;

        if (!CheckProductRestriction())
        {
            Text = "Example";
            text.Text = "The product registration has expired. Nothing was imported.";
            return;
        }
        // The flag is read only after the check, which sets it; a trial registration turns it on.
        Text = m_limitedFunctionality ? "Example (limited functionality)" : "Example";
        if (importFilePath == null)
        {
            text.Text = "Give an import file's path as the argument.";
            return;
        }
        try
        {
            ADImportManager.ImportData importData = ADImportManager.ParseADObjects(importFilePath);
            bool imported = ADImportManager.ImportADObjects(importData, new ADManager());
            text.Text = "Objects read: " + importData.m_ADObjects.Count + Environment.NewLine +
                "Columns: " + string.Join(", ", importData.m_keysArray.ToArray()) + Environment.NewLine +
                "Import result: " + imported;
        }
        catch (Exception exc)
        {
            text.Text = "The import failed: " + exc.Message;
        }
    }

    [STAThread]
    static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        Application.Run(new ExampleForm(args.Length > 0 ? args[0] : null));
    }
}
