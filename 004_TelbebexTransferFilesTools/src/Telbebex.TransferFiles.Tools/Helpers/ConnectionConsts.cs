/*
 * Picks, once per process, the base addresses of the online services and the IRIS and SSO settings
 * from the OnlineServices environment variable, and exposes them as read-only static properties.
 * The static constructor runs before any member is first used, so every value is fixed from then
 * on and later changes to the variable have no effect until the process restarts. Each branch of
 * the switch assigns all nine properties, so none is left null whichever branch runs. Matching is
 * exact and case-sensitive, and an unset or unknown value takes the default branch.
 */
using System;

namespace Telbebex.TransferFiles.Tools.Helpers
{
    public static class ConnectionConsts
    {
        static ConnectionConsts()
        {
            // Reads the variable from the current process environment; when it is unset the result
            // is null, which lands in the default branch.
            var environment = Environment.GetEnvironmentVariable("OnlineServices");

            switch (environment)
            {
                // Testing and MobileTesting assign identical values, so a change meant for both
                // has to be made in both cases.
                case "Testing":
                    BundleIPAddress = @"http://192.168.60.58/";
                    TransferFilesIPAddress = @"http://192.168.60.58/transfer/";
                    DocumentsExchangeIPAddress = @"http://192.168.60.58/exchange/";
                    SubscriptionsIPAddress = @"http://192.168.60.58/subscriptions/";
                    IrisIPAddress = @"http://192.168.60.58/iris/";
                    IrisSolutionsIPAddress = @"https://developer.sandbox.irispay.bg/";
                    IrisIdentificationHash = "https://id.infn.dev/";
                    IrisAgentHash = "<IRIS_AGENT_HASH>";

                    SsoIPAddress = @"http://192.168.60.78:8081/sso/";

                    break;

                // Production and the default branch assign identical values, so an unset,
                // misspelled or differently cased name behaves exactly like Production.
                case "Production":
                    BundleIPAddress = @"https://portal.example/";
                    TransferFilesIPAddress = @"https://portal.example/transfer/";
                    DocumentsExchangeIPAddress = @"https://portal.example/exchange/";
                    SubscriptionsIPAddress = @"https://portal.example/subscriptions/";
                    IrisIPAddress = @"https://portal.example/iris/";
                    IrisSolutionsIPAddress = @"https://developer.irispay.bg/";
                    IrisIdentificationHash = "https://dev.irispay.bg/identity/";
                    IrisAgentHash = "<IRIS_AGENT_HASH>";

                    SsoIPAddress = @"https://login.example/sso-api/sso/";
                    break;

                case "MobileTesting":
                    BundleIPAddress = @"http://192.168.60.58/";
                    TransferFilesIPAddress = @"http://192.168.60.58/transfer/";
                    DocumentsExchangeIPAddress = @"http://192.168.60.58/exchange/";
                    SubscriptionsIPAddress = @"http://192.168.60.58/subscriptions/";
                    IrisIPAddress = @"http://192.168.60.58/iris/";
                    IrisSolutionsIPAddress = @"https://developer.sandbox.irispay.bg/";
                    IrisIdentificationHash = "https://id.infn.dev/";
                    IrisAgentHash = "<IRIS_AGENT_HASH>";
                    SsoIPAddress = @"http://192.168.60.78:8081/sso/";
                    break;

                // Development gives each of the first five services its own base address instead
                // of a path segment under one shared base, while IrisSolutionsIPAddress,
                // IrisIdentificationHash and SsoIPAddress match Testing.
                case "Development":
                    BundleIPAddress = @"http://localhost:52242/";
                    TransferFilesIPAddress = @"http://localhost:64190/";
                    DocumentsExchangeIPAddress = @"http://localhost:44321/";
                    SubscriptionsIPAddress = @"https://localhost:44341/";
                    IrisIPAddress = @"https://localhost:44397/";
                    IrisSolutionsIPAddress = @"https://developer.sandbox.irispay.bg/";
                    IrisAgentHash = "<IRIS_AGENT_HASH>";
                    IrisIdentificationHash = "https://id.infn.dev/";

                    SsoIPAddress = @"http://192.168.60.78:8081/sso/";

                    break;

                // Sandbox is the only branch that serves SSO under the same base as the other
                // services.
                case "Sandbox":
                    BundleIPAddress = @"http://203.0.113.36:9801/";
                    TransferFilesIPAddress = @"http://203.0.113.36:9801/transfer/";
                    DocumentsExchangeIPAddress = @"http://203.0.113.36:9801/exchange/";
                    SubscriptionsIPAddress = @"http://203.0.113.36:9801/subscriptions/";
                    IrisIPAddress = @"http://203.0.113.36:9801/iris/";
                    IrisSolutionsIPAddress = @"https://developer.sandbox.irispay.bg/";
                    IrisIdentificationHash = "https://id.infn.dev/";
                    IrisAgentHash = "<IRIS_AGENT_HASH>";
                    SsoIPAddress = @"http://203.0.113.36:9801/sso/";
                    break;

                default:
                    BundleIPAddress = @"https://portal.example/";
                    TransferFilesIPAddress = @"https://portal.example/transfer/";
                    DocumentsExchangeIPAddress = @"https://portal.example/exchange/";
                    SubscriptionsIPAddress = @"https://portal.example/subscriptions/";
                    IrisIPAddress = @"https://portal.example/iris/";
                    IrisSolutionsIPAddress = @"https://developer.irispay.bg/";
                    IrisIdentificationHash = "https://dev.irispay.bg/identity/";
                    IrisAgentHash = "<IRIS_AGENT_HASH>";

                    SsoIPAddress = @"https://login.example/sso-api/sso/";
                    break;
            }

        }
        /// <summary>
        /// These are getter-only auto-properties, which can be assigned only in the static
        /// constructor, so every assignment has to stay in the switch above.
        /// </summary>
        public static string BundleIPAddress { get; }
        public static string TransferFilesIPAddress { get; }
        public static string DocumentsExchangeIPAddress { get; }
        public static string SubscriptionsIPAddress { get; }
        public static string IrisIPAddress { get; }
        public static string IrisSolutionsIPAddress { get; }
        /// <summary>
        /// IrisIdentificationHash is assigned an absolute base address in every branch.
        /// </summary>
        public static string IrisIdentificationHash { get; }
        public static string IrisAgentHash { get; }
        public static string SsoIPAddress { get; }

        /// <summary>
        /// Reads the variable again on each access, from machine scope rather than the process
        /// environment that the static constructor used. It can therefore report a different value
        /// from the one that chose the addresses, for example when the variable was set only for
        /// the process or the user. It returns null when the variable is not set at machine level.
        /// </summary>
        public static string GetEnvironmentVariable => Environment.GetEnvironmentVariable("OnlineServices", EnvironmentVariableTarget.Machine);
    }
}
