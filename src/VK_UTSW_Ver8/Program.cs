/*
 * Starts the desktop application in several steps. It reads optional auto-run arguments, then runs
 * a splash form that is given the chain of loading stages. Each stage is built with the previous
 * one as its first argument: configuration, then device types, then the database worker. After the
 * splash, it takes the settings from the configuration stage, fills in defaults, applies the
 * command-line switches and saves if anything changed. It then runs FormMain with the device list
 * from the device-type stage, in a loop that can start the form again after an exception. Settings
 * live in the static S_StoredSettings.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using SWL2;
using SWL2.SceneStages;
using GALDELIX;
using GALDELIX.Forms;
using GALDELIX.DataIO;

namespace VK_UTSW_Ver8
{
    static class Program
    {
        /// <summary>
        /// Null here, so S_SwSubTypeUIdStr below is also null. That null is what gets passed to the
        /// configuration stage and to every SaveToRegistryOrFile call.
        /// </summary>
        internal static readonly String S_MySoftwareGuidStr = null;
        /// <summary>
        /// When a GUID string is set, its dashes are removed and the letters made uppercase, for
        /// example "ab-12" becomes "AB12". A null or empty string stays null.
        /// </summary>
        static readonly String S_SwSubTypeUIdStr = String.IsNullOrEmpty(S_MySoftwareGuidStr) ? null : S_MySoftwareGuidStr.Replace("-", String.Empty).ToUpper();
        /// <summary>
        /// Passed as the second argument to both SaveToRegistryOrFile calls.
        /// </summary>
        static String S_CurStoredSettingsHash_Old = null;

        internal static readonly int ProgramTypeID = 2;

        /// <summary>
        /// Started at the very beginning of Main. Its internal access lets other code read the
        /// elapsed time.
        /// </summary>
        static internal Stopwatch S_TotalTimer;
        static internal uint S_TotalWorkingTime_Sec = 0;
        static internal uint S_TotalWorkingTimeFromLastLicenseRenew_Sec;

        public static FormMain mainForm = null;
        public static TelteNexSoftSettings S_StoredSettings = null;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            // The outer handler catches anything thrown outside the inner handler, including by
            // Localization_1.Init. It writes the message to Trace and shows a localized error.
            try
            {
                Localization_1.Init();
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                S_TotalTimer = Stopwatch.StartNew();

                String mainWindowTitle = "UFG View";
                #region Разбор параметров запуска программы
                // Stays true when there are fewer than four arguments, which means normal
                // interactive start with no auto-run parameters.
                bool cmdLine_OK = true;
                FormMain.FormAutoRunParams autoRunParams = null;

                // Auto-run needs at least four arguments. The first must be a non-empty string,
                // the second a UInt64, and the third and fourth UInt16 values. With "X 1234 5 2",
                // comDevSN is 1234, addr is 5 and mult is 2. A value such as 70000 in the third
                // place fails to parse and leads to the invalid-argument message.
                if (args.Length >= 4)
                {
                    UInt64 comDevSN = 0;
                    UInt16 addr = 0, mult = 0;

                    cmdLine_OK = (!String.IsNullOrEmpty(args[0]) && UInt64.TryParse(args[1], out comDevSN)
                        && UInt16.TryParse(args[2], out addr) && UInt16.TryParse(args[3], out mult));

                    if (cmdLine_OK)
                    {
                        // Note the argument order: mult comes before addr, the reverse of their
                        // order on the command line.
                        autoRunParams = new FormMain.FormAutoRunParams(args[0], comDevSN, mult, addr);
                    }
                }
                #endregion // Разбор параметров запуска программы

                if (cmdLine_OK)
                {
                    ASceneStage stage_DiscLocal = null;
                    int lastStageIndex = 3;
                    try
                    {
                        String splashLabel = mainWindowTitle + " " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
                        String fatalErrorStr = null;

                        #region Выямем все конкретные описания курсов
                        // The GUID-derived subtype id picks which stored configuration is loaded.
                        // After the splash, this stage's SWSettings becomes S_StoredSettings.
                        SceneStage_LoadConfig stage_LoadConfig = new SceneStage_LoadConfig(S_SwSubTypeUIdStr, null, null);
                        var selectedDevsFamilies = AvailableDevicesFamiliesEnum.Group_ALL;
                        bool someGroupsNotSelected = false;
                        // Picks the device family group and whether some groups are left out. Both
                        // values go to the device-type stage, and the family is also written into
                        // the settings later on.
                        switch (StartModeEnum.CompatibleUFG)
                        {
                            case StartModeEnum.CompatibleUFG:
                                selectedDevsFamilies = AvailableDevicesFamiliesEnum.Group_UFG;
                                someGroupsNotSelected = true;
                                break;
                            case StartModeEnum.UformerOnly:
                                selectedDevsFamilies = AvailableDevicesFamiliesEnum.Group_Uformer;
                                someGroupsNotSelected = true;
                                break;
                            default:
                                selectedDevsFamilies = AvailableDevicesFamiliesEnum.Group_ALL;
                                someGroupsNotSelected = false;
                                break;
                        }

                        SceneStage_LoadDevTypes stage_LoadDevTypes = new SceneStage_LoadDevTypes(stage_LoadConfig,
                            null, selectedDevsFamilies, someGroupsNotSelected, null);
                        #endregion // Выямем все конкретные описания курсов

                        SceneStage_LoadDBWorker stage_LoadDBMaster = new SceneStage_LoadDBWorker(stage_LoadDevTypes,
                            null, null);

                        // The stages are listed in the order they were chained. The splash reports
                        // progress as an index into this array.
                        ASceneStage[] totalStagesArr = new ASceneStage[] { stage_DiscLocal, stage_LoadConfig, stage_LoadDevTypes, stage_LoadDBMaster };

                        // The last argument is 500 when auto-run parameters exist and 2000
                        // otherwise.
                        SolveNoSplashScreen splashForm = new SolveNoSplashScreen(4, splashLabel,
                            totalStagesArr, autoRunParams != null ? 500 : 2000);
                        Application.Run(splashForm);

                        // A negative LastStageIndex keeps the default of 3. An index of 4 or more,
                        // which is beyond the four-element array, trips Trace.Assert.
                        if (splashForm.LastStageIndex >= 0)
                        {
                            lastStageIndex = splashForm.LastStageIndex;
                            if (lastStageIndex >= totalStagesArr.Length)
                            {
                                Trace.Assert(false);
                            }
                        }
                        splashForm.Dispose();

                        S_StoredSettings = stage_LoadConfig.SWSettings;
                        // With no loaded settings a fresh default object is used. A loaded family
                        // of Group_None is widened to Group_ALL.
                        if (S_StoredSettings == null)
                        {
                            S_StoredSettings = new TelteNexSoftSettings();
                        }
                        else
                        {
                            if (S_StoredSettings.UsedDevicesFamily == AvailableDevicesFamiliesEnum.Group_None) 
                            {
                                S_StoredSettings.UsedDevicesFamily = AvailableDevicesFamiliesEnum.Group_ALL;
                            }
                        }

                        // Set whenever a default or an edit changes the settings, so that they are
                        // saved once before the main window opens.
                        bool storeSettingsNeeded = false;
                        if (String.IsNullOrEmpty(S_StoredSettings.MySerialNumber))
                        {
                            S_StoredSettings.MySerialNumber = "02.1609.33984.262.30427";
                            storeSettingsNeeded = true;
                        }
                        // An empty first server address fills in the address, port, name and
                        // client port range together, and marks the settings for saving.
                        if (String.IsNullOrEmpty(S_StoredSettings.RemoteServerIP_1)) // New settings file version action
                        {
                            S_StoredSettings.RemoteServerIP_1 = "10.10.20.223";
                            S_StoredSettings.RemoteServerPort_1 = 6969;
                            S_StoredSettings.RemoteServerName_1 = "SRV-UPDATE.vendor.example";
                            S_StoredSettings.ClientPorts = "6969-6979";
                            storeSettingsNeeded = true;
                        }
                        // Every argument is checked, including the four auto-run ones, and the
                        // comparison ignores case. Because "resetsn" clears the serial after the
                        // default was applied above, the serial-entry dialog below is shown.
                        foreach (String arg in args)
                        {
                            if (arg.ToLower() == "resetsn") // Проверка ключа сброса серийного номера при перезапуске программы
                            {
                                S_StoredSettings.MySerialNumber = null;
                            }
                            if (arg.ToLower() == "editserveraddr") // Проверка ключа редактирования адреса SRV-UPDATE при перезапуске программы
                            {
                                // The stored port is cast to UInt16. In the default unchecked
                                // context, a value above 65535 wraps around, so 70000 becomes
                                // 4464.
                                SWL2.Form_EditConnectionParams srvAddrsEditForm = new SWL2.Form_EditConnectionParams(S_StoredSettings.RemoteServerIP_1,
                                    (UInt16)S_StoredSettings.RemoteServerPort_1, S_StoredSettings.RemoteServerName_1, S_StoredSettings.ClientPorts);
                                if (srvAddrsEditForm.ShowDialog() == DialogResult.OK)
                                {
                                    S_StoredSettings.RemoteServerIP_1 = srvAddrsEditForm.ServerAddr;
                                    S_StoredSettings.RemoteServerPort_1 = srvAddrsEditForm.ServerPort;
                                    S_StoredSettings.RemoteServerName_1 = srvAddrsEditForm.ServerName;
                                    S_StoredSettings.ClientPorts = srvAddrsEditForm.ClientPortsList;
                                    storeSettingsNeeded = true;
                                }
                            }
                        }
                        // If the dialog is cancelled, the serial stays empty. The settings are
                        // then saved only if another step set the flag.
                        if (String.IsNullOrEmpty(S_StoredSettings.MySerialNumber))
                        {
                            SWL2.Form_EnterAndCheckSN enterAndCheckSnForm = new SWL2.Form_EnterAndCheckSN();
                            if (enterAndCheckSnForm.ShowDialog() == DialogResult.OK)
                            {
                                S_StoredSettings.MySerialNumber = enterAndCheckSnForm.SerialNumberChecked;
                                storeSettingsNeeded = true;
                            }
                        }
                        if (storeSettingsNeeded)
                        {
                            // A non-empty return value is an error text. It is shown to the user
                            // and startup continues.
                            String savingError = S_StoredSettings.SaveToRegistryOrFile(S_SwSubTypeUIdStr, S_CurStoredSettingsHash_Old);
                            if (!String.IsNullOrEmpty(savingError))
                            {
                                MessageBox.Show(savingError, "Ошибка сохранения файла настроек программы", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        #region Формы главных окон программы
                        // These values replace whatever was loaded, so the main form always sees
                        // the chosen family, the commercial-user application and no select dialog.
                        S_StoredSettings.ShowSelectApplicableDialog = false;
                        S_StoredSettings.UsedDevicesFamily = selectedDevsFamilies;
                        S_StoredSettings.LastApplicable = SoftwareApplicationEnum.CommercialUser;
                        object account = null;
                        fatalErrorStr = null;

                        bool restartProgram = true;
                        if (!String.IsNullOrEmpty(fatalErrorStr))
                        {
                            MessageBox.Show(fatalErrorStr, "Ошибка при работе с БД");
                            restartProgram = false;
                        }
                        // Forces the Russian locale id into the settings before any main form is
                        // created.
                        S_StoredSettings.LocaleID = Localization_1.LocaleId_Rus;

                        // Each pass creates a new FormMain with the same S_StoredSettings object
                        // and the same device list. An exception that escapes Application.Run ends
                        // the pass.
                        while (restartProgram)
                        {
                            restartProgram = false;
                            fatalErrorStr = null;

                            mainForm = new FormMain(null, mainWindowTitle,
                                S_StoredSettings, autoRunParams,
                                stage_LoadDevTypes.SupportedSlaveDevices, account);
                            try
                            {
                                Application.Run(mainForm);
                            }
                            catch(Exception e)
                            {
                                fatalErrorStr = e.Message;
                            }

                            if (!String.IsNullOrEmpty(fatalErrorStr))
                            {
                                // In interactive mode, choosing Retry runs the loop again. In
                                // auto-run mode the error is only shown and the program does not
                                // restart.
                                if (autoRunParams == null)
                                {
                                    restartProgram = (MessageBox.Show(fatalErrorStr + ". Сбросить все настройки и повторить запуск?", "Ошибка при запуске/работе программы", MessageBoxButtons.RetryCancel,
                                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1) == DialogResult.Retry);
                                }
                                else
                                {
                                    MessageBox.Show(fatalErrorStr, "Ошибка при запуске/работе программы", MessageBoxButtons.OK);
                                }
                            }
                        }
                        // Settings are saved after the main window closes only in interactive
                        // mode. Auto-run never writes them at this point.
                        if(autoRunParams == null)
                            S_StoredSettings.SaveToRegistryOrFile(S_SwSubTypeUIdStr, S_CurStoredSettingsHash_Old);
                        #endregion // Формы главных окон программы
                    }
                    catch (Exception e)
                    {
                        // Catches failures from the stages, the dialogs and the save steps, and
                        // shows the message together with the stack trace.
                        MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
                    }
                }
                else
                {
                    // Reached when four or more arguments were given but one of them failed to
                    // parse.
                    MessageBox.Show(Localization_1.GetLocalizedString_ById(LocalizedStrIDs.Errors_0_InvalidArgument));
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message + " " + e.StackTrace);
                MessageBox.Show(String.Format(Localization_1.GetLocalizedString_ById(LocalizedStrIDs.Errors_1_ProgramException), e.Message, e.StackTrace));
            }
        }
    }
}
