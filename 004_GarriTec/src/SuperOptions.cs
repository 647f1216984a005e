/*
 * Builds option flags from a string dictionary. Keys are compared after ToLower, so AutoUnlock and
 * AUTOUNLOCK both match, and unknown keys are ignored. A missing key or a null dictionary leaves
 * the defaults: false, "Reserved" and "".
 */
using System;
using System.Collections.Generic;
using System.Security;
namespace GarriTec
{
    public class SuperOptions
    {
        public bool AutoUnlock { get; set; }
        public string Reserved { get; set; }
        public string DealerId { get; set; }
        
        public SuperOptions(IDictionary<string, string> options)
        {
            this.AutoUnlock = false;
            this.Reserved = "Reserved";
            this.DealerId = "";
            
            if (options == null) return;
            foreach (var key in options.Keys)
            {
                if (key.ToLower() == "autounlock")
                {
                    // Only "true" in any letter case turns the flag on; any other text, such as
                    // "yes", leaves it false.
                    this.AutoUnlock = options[key].ToLower() == "true";
                }
                else if (key.ToLower() == "reserved")
                {
                    this.Reserved = options[key];
                }
                else if (key.ToLower() == "dealerid")
                {
                    this.DealerId = options[key];
                }
            }
        }

        public override string ToString()
        {
            // Gives all three values in one line, for example {AutoUnlock=False, DealerId=,
            // Reserved=Reserved}.
            return "{AutoUnlock=" + this.AutoUnlock.ToString() + ", DealerId=" + this.DealerId + ", Reserved=" + this.Reserved + "}";
        }
    }
}
