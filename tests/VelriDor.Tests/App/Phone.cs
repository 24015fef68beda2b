using System;
using System.Collections.Generic;
using System.IO;
using Android.Host;
using Microsoft.AspNetCore.Builder;
using VelriDor.Tests.Data;

namespace VelriDor.Tests.App
{
    // The servers' replacement on a free loopback port with the data a test makes, and the stand-in phone in a fresh data folder.
    public sealed class Phone : IDisposable
    {
        readonly WebApplication server;
        public readonly string DeviceData;
        public string DataDir { get; private set; }

        // The devices of earlier tests live on in this process with their apps' timers, each blocking pool threads on the servers;
        // on a phone each app has its own process, so the pool starts with enough threads that they don't starve the current one.
        static Phone() => System.Threading.ThreadPool.SetMinThreads(64, 64);

        public Phone(Dictionary<string, string> data)
        {
            DataFolder.Fresh();
            string dir = DataDir = Directory.CreateTempSubdirectory("velridor-data").FullName;
            foreach (var file in data)
            {
                File.WriteAllText(Path.Combine(dir, file.Key + ".json"), file.Value);
            }
            server = SportsApi.SportsApiServer.Start(dir, "http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("VELRIDOR_API_URL", SportsApi.SportsApiServer.BaseUrl(server));
            DeviceData = Directory.CreateTempSubdirectory("velridor-device").FullName;
        }

        public Device Start(bool television = false)
        {
            JallaTra.Core.Data.DataManager.Manager = null;
            var device = new Device(typeof(VelriDor.Android.Resource), Path.Combine(AppContext.BaseDirectory, "Resources"), DeviceData, television);
            device.Launch();
            return device;
        }

        // A first launch: the back key leaves the onboarding's pages for MainActivity (StartTests walks the pages).
        public static void Onboard(Device device)
        {
            device.Back();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("VELRIDOR_API_URL", null);
            server.StopAsync().Wait();
        }
    }
}
