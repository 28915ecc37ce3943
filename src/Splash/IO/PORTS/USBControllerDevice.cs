namespace Splash.IO.PORTS
{
    /// <summary>
    /// This is a mutable struct, so assignment copies it and editing a copy leaves the original
    /// unchanged.
    /// </summary>
    public struct USBControllerDevice
    { 
        public string Antecedent;

        public string Dependent;
    }
}
