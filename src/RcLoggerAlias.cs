// RcLogger stands in RaceCon.Common and in Common.Logging; files that import both namespaces name
// RaceCon.Common's, the fuller one (Common.Logging's stays for the callers that name it in full).
global using RcLogger = RaceCon.Common.RcLogger;
