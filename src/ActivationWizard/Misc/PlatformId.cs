/*
 * Enumerates .NET, Windows, Linux and Mac OS X platform targets.
 */
namespace Neurotec.ActivationWizard.Misc
{
    public enum PlatformId
    {
        /// <summary>
        /// Value zero, so the default for an unset PlatformId.
        /// </summary>
        dotNET,
        Win32_x86,
        Win64_x64,
        Linux_x86,
        Linux_x86_64,
        MacOSX_32,
        MacOSX_64,
        MacOSX_universal
    }
}
