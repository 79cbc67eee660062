/*
 * Holds one license's fields (trial flag, expiration year, month and day, serial, optional product
 * code, and a RuntimeAttributes key source) and moves them to and from XML. Load reads named child
 * elements with defaults, and ToXml writes the same names, so ToXml output loads back with the
 * same trial, expiration and product code values. A new instance is a trial with no expiration
 * date and a RuntimeAttributes0 keyed on the machine name.
 */
using System;
using System.Xml;
using GarbeNo.Common.Util;
using GarbeNo.Common.Licensing;

namespace GarbeNo.Common.Licensing
{
	class LicenseAttributes
    {
		/// <summary>
		/// The XML Schema instance namespace; the RuntimeAttributes element's type attribute is
		/// read and written in it.
		/// </summary>
		internal const string TYPE_NS = "http://www.w3.org/2001/XMLSchema-instance";

        private bool trial;
        private int expirationYear;
        private int expirationMonth;
        private int expirationDay;
        private string serial;
        private RuntimeAttributes runtimeAttributes;
        private string productCode;

        public LicenseAttributes()
        {
            trial = true;
            // MinValue has year 1, so HasExpirationDate stays false until a later year is set.
            expirationYear = DateTime.MinValue.Year;
            expirationMonth = DateTime.MinValue.Month;
            expirationDay = DateTime.MinValue.Day;
            serial = "";
            runtimeAttributes = new RuntimeAttributes0();
        }

        public Boolean Trial
        {
            get
            {
                return trial;
            }
            set
            {
                trial = value;
            }
        }

        internal DateTime ExpirationDate
        {
            get
            {
                // Built on each call, so the three fields must form a real calendar date; month 0,
                // or day 31 in a 30-day month, makes the constructor throw.
                return new DateTime(expirationYear, expirationMonth,
                    expirationDay);
            }
        }

        internal Boolean HasExpirationDate
        {
            get
            {
                return expirationYear > 1;
            }
        }

        public int ExpirationYear
        {
            get
            {
                return expirationYear;
            }
            set
            {
                expirationYear = value;
            }
        }

        public int ExpirationMonth
        {
            get
            {
                return expirationMonth;
            }
            set
            {
                expirationMonth = value;
            }
        }

        public int ExpirationDay
        {
            get
            {
                return expirationDay;
            }
            set
            {
                expirationDay = value;
            }
        }

        public string Serial
        {
            get
            {
                return serial;
            }
            set
            {
                serial = value;
            }
        }

        public string ProductCode
        {
            get
            {
                // An empty code reads as null, so ToXml skips the element, and ToByteArray passes
                // null for both empty and unset codes.
                return (productCode == string.Empty) ? null : productCode;
            }
            set
            {
                productCode = value;
            }
        }

        public RuntimeAttributes RuntimeAttributes
        {
            get
            {
                return runtimeAttributes;
            }
            set
            {
                runtimeAttributes = value;
            }
        }

        internal byte[] ToByteArray()
        {
            return Formatter.GetSignText(trial, expirationYear, expirationMonth,
                expirationDay, serial, runtimeAttributes.Key(), ProductCode);
        }

        public bool IsExpired()
        {
            // Only trial licenses expire, and a non-trial one is never expired whatever its date;
            // a fresh instance is a trial dated year 1, so it counts as expired.
            return Trial && DateTime.Today > ExpirationDate;
        }

        internal void Load(XmlNode node)
        {
            // A missing element falls back to "0"; text that is not an integer makes int.Parse
            // throw FormatException.
            ExpirationYear = int.Parse(XmlUtil.NodeText(node, 
                "ExpirationYear", "0"));
            ExpirationMonth = int.Parse(XmlUtil.NodeText(node, 
                "ExpirationMonth", "0"));
            ExpirationDay = int.Parse(XmlUtil.NodeText(node, 
                "ExpirationDay", "0"));
            Serial = XmlUtil.NodeText(node, "Serial", "");
            // Boolean.Parse takes "True" or "False" in any case; a missing Trial element means a
            // trial license.
            Trial = Boolean.Parse(XmlUtil.NodeText(node, "Trial", true.ToString()));
            ProductCode = XmlUtil.NodeText(node, "ProductCode", null);
            // The RuntimeAttributes child must be present, and only type RuntimeAttributes0 is
            // accepted; the new instance has no key set, so its Key() is this machine's name.
            XmlElement runtimeAttrElement = (XmlElement)node.SelectSingleNode(
                "RuntimeAttributes");
            string attrType = runtimeAttrElement.GetAttribute("type", 
                TYPE_NS);
            if (attrType == "RuntimeAttributes0")
            {
                RuntimeAttributes = new RuntimeAttributes0();
            }
            else
            {
                throw new ApplicationException("Unknown runtime attribute");
            }
        }

        internal XmlElement ToXml(XmlDocument doc)
        {
            // The element is created in doc but not attached; the caller appends it where needed.
            XmlElement appNode = doc.CreateElement("LicenseAttributes");
            XmlUtil.AddTextNode(appNode, "ExpirationYear", ExpirationYear.ToString());
            XmlUtil.AddTextNode(appNode, "ExpirationMonth", ExpirationMonth.ToString());
            XmlUtil.AddTextNode(appNode, "ExpirationDay", ExpirationDay.ToString());
            XmlUtil.AddTextNode(appNode, "Serial", Serial);
            XmlUtil.AddTextNode(appNode, "Trial", Trial.ToString());
            if (ProductCode != null)
            {
                XmlUtil.AddTextNode(appNode, "ProductCode", ProductCode.ToString());
            }
            XmlElement runtimeNodeAttributes = doc.CreateElement("RuntimeAttributes");
            appNode.AppendChild(runtimeNodeAttributes);
            // Always tagged RuntimeAttributes0, the only type Load accepts, and no key is written.
            runtimeNodeAttributes.SetAttributeNode("type", TYPE_NS).Value = "RuntimeAttributes0";
            return appNode;
        }
    }
}
