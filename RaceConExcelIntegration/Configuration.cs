/*
 * Holds the one gRPC channel to localhost port 30060, created on first use, and returns the
 * running Excel instance through Excel-DNA, throwing outside Excel.
 */
using Grpc.Core;
using Microsoft.Office.Interop.Excel;
using System;

namespace RaceCon.ExcelIntegration
{
    public static class Configuration
    {
        private static Channel _Channel;
        public static Channel Channel => _Channel ?? (_Channel = new Channel("localhost", 30060, ChannelCredentials.Insecure));

        public static Application Initialize()
        {
            if (ExcelDna.Integration.ExcelDnaUtil.Application is not Application app) throw new Exception("Excel application not found. Make sure this code is run within Excel.");
            return app;
        }
    }
}
