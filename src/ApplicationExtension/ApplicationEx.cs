/*
 * The app-wide services: one instance with the analytics client and the version shown in the title.
 */
using System.Deployment.Application;
using System.Reflection;
using Analytics;

namespace ApplicationExtension
{
    public class ApplicationEx
    {
        public static ApplicationEx Current { get; } = new ApplicationEx();

        public AnalyticsClient AnalyticsClient { get; } = new AnalyticsClient();

        /// <summary>
        /// The ClickOnce version when the app is network-deployed, else the assembly's version.
        /// </summary>
        public string GetDeploymentVersion()
        {
            return ApplicationDeployment.IsNetworkDeployed
                ? ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString()
                : Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
