/*
 * Holds eight feature-support flags. The setters keep two dependencies: CIRA needs Domains, and
 * EAC needs 802.1X or WiFi. The constructor assigns all fields directly and does not enforce
 * either rule.
 */
namespace SylaVex.DatabaseObjects
{
    public struct SupportedOptions
    {
        private bool _ADIntegration;
        private bool _ACL;
        private bool _TLS;
        private bool _Domains;
        private bool _802;
        private bool _WiFi;
        private bool _EAC;
        private bool _CIRA;

        public bool ADIntegration
        {
            get { return _ADIntegration; }
            set { _ADIntegration = value; }
        }
        public bool ACL
        {
            get { return _ACL; }
            set { _ACL = value; }
        }
        public bool TLS
        {
            get { return _TLS; }
            set { _TLS = value; }
        }
        public bool Domains
        {
            // In 6.X we have support to certificates w/o domains
            get { return _Domains; }
            set
            {
                _Domains = value;
                // Clearing Domains also clears CIRA. Setting Domains true never turns CIRA back
                // on.
                _CIRA &= value;
            }
        }
        public bool _8021X
        {
            get { return _802; }
            set
            {
                _802 = value;
                // Turning 802.1X off clears EAC unless WiFi is still on. Turning it on does not
                // restore EAC.
                _EAC = _EAC && (value || _WiFi);
            }
        }
        public bool WiFi
        {
            get { return _WiFi; }
            set
            {
                _WiFi = value;
                _EAC = _EAC && (_802 || value);
            }
        }
        public bool EAC
        {
            get { return _EAC; }
            // Setting EAC true with both 802.1X and WiFi false stores false.
            set { _EAC = value && (_802 || _WiFi); }
        }
        public bool CIRA
        {
            get { return _CIRA; }
            // With Domains false, any assignment stores false.
            set { _CIRA = value && _Domains; }
        }

        public SupportedOptions(bool inad, bool inacl, bool indomains, bool intls, bool in802, bool inwifi, bool ineac, bool incira)
        {
            _ADIntegration = inad;
            _ACL = inacl;
            _Domains = indomains;
            _TLS = intls;
            _802 = in802;
            _WiFi = inwifi;
            _EAC = ineac;
            _CIRA = incira;
        }
    }
}
