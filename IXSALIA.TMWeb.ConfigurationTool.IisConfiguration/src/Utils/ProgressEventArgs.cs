/*
 * Carries a single progress value in percent, fixed at construction, to progress event
 * subscribers.
 */
using System;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils
{
    public class ProgressEventArgs : EventArgs
    {
        public double ProgressInPercent { get; }


        public ProgressEventArgs(double progressInPercent)
        {
            ProgressInPercent = progressInPercent;
        }
    }
}
