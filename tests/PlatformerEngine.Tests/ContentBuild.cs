/*
 * Builds XML assets for tests: writes an mgcb response file into a fresh Guid-named temporary
 * folder, runs the content builder as a dotnet local tool and returns a ContentManager on its
 * output. RepoRoot, found by walking up to the tool manifest, supplies the pipeline assembly paths
 * and the process's working directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PlatformerEngine.Tests
{
    /// <summary>
    /// Builds XML assets with mgcb and the project's writers, then opens a ContentManager on the
    /// output, so the project's readers load them back.
    /// </summary>
    static class ContentBuild
    {
        public static string RepoRoot
        {
            get
            {
                // AppContext.BaseDirectory ends with a separator, so the first GetDirectoryName
                // only strips it and the base folder itself is checked twice.
                string tDir = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(tDir, ".config", "dotnet-tools.json")))
                {
                    // Past the file system root GetDirectoryName returns null and Path.Combine
                    // then throws, so a run outside the repository fails here instead of looping.
                    tDir = Path.GetDirectoryName(tDir);
                }
                return tDir;
            }
        }

        /// <summary>Builds each file (full path) under its file name without extension.</summary>
        public static ContentManager Build(params string[] xmlFiles)
        {
            string tDir = Path.Combine(Path.GetTempPath(), "mgcb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tDir);
            // The /importer and /processor lines come before every /build line, so each XML file
            // is imported with XmlImporter and passed unchanged to the writers in the two
            // referenced pipeline assemblies.
            string tResponse = "/outputDir:" + tDir + "/out\n/intermediateDir:" + tDir + "/obj\n/platform:DesktopGL\n"
                + "/reference:" + RepoRoot + "/LevelLoadPipeLine/bin/LevelLoadPipeLine.dll\n"
                + "/reference:" + RepoRoot + "/CutscenePipeline/bin/CutscenePipeline.dll\n"
                + "/importer:XmlImporter\n/processor:PassThroughProcessor\n";
            foreach (string tFile in xmlFiles)
            {
                // Files are copied beside the response file and built by bare name relative to
                // /workingDir; two inputs with the same file name make File.Copy throw, since it
                // does not overwrite.
                File.Copy(tFile, Path.Combine(tDir, Path.GetFileName(tFile)));
                tResponse += "/build:" + Path.GetFileName(tFile) + "\n";
            }
            File.WriteAllText(Path.Combine(tDir, "Content.mgcb"), tResponse);

            // mgcb runs from the repository's tool manifest.
            ProcessStartInfo tStart = new ProcessStartInfo("dotnet", "mgcb /@:" + tDir + "/Content.mgcb /workingDir:" + tDir);
            // dotnet resolves local tools from the manifest above its working directory, so the
            // process starts in RepoRoot and not in the temporary folder.
            tStart.WorkingDirectory = RepoRoot;
            tStart.RedirectStandardOutput = true;
            tStart.RedirectStandardError = true;
            Process tProcess = Process.Start(tStart);
            string tOutput = tProcess.StandardOutput.ReadToEnd() + tProcess.StandardError.ReadToEnd();
            tProcess.WaitForExit();
            if (tProcess.ExitCode != 0 || tOutput.Contains("error"))
            {
                throw new Exception("mgcb failed:\n" + tOutput);
            }

            GameServiceContainer tServices = new GameServiceContainer();
            tServices.AddService(typeof(IGraphicsDeviceService), new NoGraphicsDevice());
            // Asset names are relative to the out folder, so a file built as Level.xml loads as
            // Level.
            return new ContentManager(tServices, tDir + "/out");
        }

        /// <summary>Data assets need no device; the content manager only asks for the service.</summary>
        class NoGraphicsDevice : IGraphicsDeviceService
        {
            public GraphicsDevice GraphicsDevice { get { return null; } }
            public event EventHandler<EventArgs> DeviceCreated;
            public event EventHandler<EventArgs> DeviceDisposing;
            public event EventHandler<EventArgs> DeviceReset;
            public event EventHandler<EventArgs> DeviceResetting;
        }
    }
}
