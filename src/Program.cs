using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ABakingSuccess
{
#if WINDOWS || XBOX
    static class Program
    {
        static bool useLauncher = true;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            if (useLauncher)
            {
                int parentProcessID = -1;
                string requiredPatentProcessName = "BSLauncher";
                
                if (args.Length > 0)
                {
                    bool inputIsValid = int.TryParse(args[0], out parentProcessID);

                    if (inputIsValid)
                    {
                        Process[] processlist = Process.GetProcesses();

                        foreach (Process prc in processlist)
                        {
                            if (prc.Id == parentProcessID)
                            {
                                if (prc.ProcessName == requiredPatentProcessName)
                                {
                                    try
                                    {
                                        using (Game1 game = new Game1(parentProcessID, requiredPatentProcessName))
                                        {
                                            game.Run();
                                            break;
                                        }
                                    }
                                    catch (NotSupportedException ex)
                                    {
                                        MessageBox.Show(ex.Message, "Baking Success Survey Test Build");
                                        Application.Exit();
                                    }
                                }

                            }
                        }
                    }
                }

                if (parentProcessID == -1)
                {
                    MessageBox.Show("Please use the launcher to play this game.", "Baking Success Survey Test Build");
                }
            }
            else
            {
                try
                {
                    using (Game1 game = new Game1())
                    {
                        game.Run();
                    }
                }
                catch (NotSupportedException ex)
                    {
                        MessageBox.Show(ex.Message, "Baking Success Survey Test Build");
                        Application.Exit();
                    }
            }
        }
    }
#endif
}
