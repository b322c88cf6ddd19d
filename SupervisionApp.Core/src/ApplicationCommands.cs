/*
 * Exposes a shared Prism CompositeCommand for navigating back through an interface, plus the
 * content region's name constant.
 */
using Prism.Commands;
using System;

namespace SupervisionApp.Core
{
    public interface IApplicationCommands
    {
        CompositeCommand NavigateBackCommand { get; }
    }

    public class ApplicationCommands : IApplicationCommands
    {
        /// <summary>
        /// Created once per instance; executing it runs every child command registered with it.
        /// </summary>
        public CompositeCommand NavigateBackCommand { get; } = new CompositeCommand();
    }

    public static class RegionNames
    {
        public const String ContentRegion = "ContentRegion";
    }
}
