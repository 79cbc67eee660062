/*
 * Key is the stored key, or the machine name when none was set, upper-cased either way; for
 * example, host build01 gives BUILD01.
 */
using System;

namespace GarbeNo.Common.Licensing
{
    class RuntimeAttributes0 : RuntimeAttributes
	{
		private string key;
        #region RuntimeAttributes Members

        public override string Key()
        {
            if (key != null)
            {
                return key.ToUpper();
            }
            return Environment.MachineName.ToUpper();
        }

        #endregion

        internal override void SetKey(string key)
        {
            this.key = key;
        }
	}
}
