// Stands in for the game server's version check (2007) and the download of the version it announces.
using System;
using System.Collections.Generic;

namespace Server
{
    /// <summary>A version of the game: what 2007 announces of it and the file it is installed from.</summary>
    public class Release
    {
        public int VersionCode;
        public string Title = string.Empty;
        public string Desc = string.Empty;
        public string FileName;
        public byte[] File;
    }

    public partial class GameServer
    {
        /// <summary>The version announced to clients whose version code is lower; null: none.</summary>
        public Release Release;
        /// <summary>The offsets the release file was served from, one per download, in order.</summary>
        public readonly List<long> ReleaseReads = new List<long>();
        /// <summary>The release goes out 16 KB at a time, this many milliseconds apart, as over a network.</summary>
        public int ReleaseBlockMs = 10;

        /// <summary>Where the release is downloaded from: this server's HTTP listener.</summary>
        public string ReleaseUrl
        {
            get { return "http://127.0.0.1:" + HttpPort + "/update/" + Release.FileName; }
        }

        private void AddVersionHandlers()
        {
            Handlers[2007] = CheckVersion;
        }

        // 2007 {version, MobileType, newFlag, versionCode}: result 0 up to date; else 1, Title, Desc, AndroidUpdateUrl, IOSUpdateUrl, VersionCode
        private void CheckVersion(Request r, BodyWriter w)
        {
            Release release = Release;
            if (release == null || r.Int("versionCode") >= release.VersionCode)
            {
                w.Int(0);
                return;
            }
            w.Int(1).String(release.Title).String(release.Desc).String(ReleaseUrl).String(ReleaseUrl).String(release.VersionCode.ToString());
        }
    }
}
