#region Using Statements
using System;
#endregion
namespace PlatformerEngine
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// 
        private static void Main(string[] args)
        {
			// app id
            uint appId = 0; //Steam app id goes here
            Console.WriteLine("ID: " + appId);
            bool restart = SteamUtils.restartAppIfNecessary(appId);
            if(!restart){
                RunGame(); 
            }
        }

        /// <summary>
        /// Run the game normally 
        /// </summary>
        private static void RunAndCatchException()
        {
            try
            {
                using (Game1 game = new Game1())
                {
                    game.Run();
                    
                }
        }catch (Exception ex)
            {
                Debug.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Run the steam enhanced game
        /// </summary>
        private static void RunGame()
        {
            TrialHelper.isTrial = false;            
            try 
            {
                //Initializes Steam and checks Status.
                SteamUtils.steamSucess = SteamUtils.init();
                //If steam has sucessfully intialized, start the game
                if (SteamUtils.steamSucess)
                {
                    //Has to be started after steam.
                    SteamUtils.achievementInit();

                    Console.WriteLine("Steam playername: " + SteamUtils.getPlayerName());
                    //check if the person has purchased the game on steam
                    Console.WriteLine("Full Version: " + SteamUtils.gameSubscribed());
                    //verify steam game id
                    Console.WriteLine("ID: " + SteamUtils.getAppID());

                    //Run it.
                    using (Game1 game = new Game1())
                    {
                        game.Run();
                    }
                }
                else
                {
                    //If running without steam
                    Console.WriteLine("Running the game without steam!");
                }
            }
            catch (Exception ex)
            {
                Debug.Show(ex.ToString());
            }
            finally
            {
                if (SteamUtils.steamSucess)
                {
                    //then clean it up and shutdown
                    SteamUtils.shutdown();
                    SteamUtils.achievementCleanup();
                }
            }
        }
    }
#endif
}
