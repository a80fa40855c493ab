// ORiN2 SDK の ORiN2.CAO.Provider.Utility.OptionStringParser の代替 (stand-in)。
using System;
using System.Collections.Generic;

namespace ORiN2.CAO.Provider.Utility
{
    /// <summary>
    /// "Key=Value,Key=Value" 形式のオプション文字列を解析するクラス。
    /// キーは大文字小文字を区別せず、値は最初の '=' の後、前後の空白を除く。
    /// </summary>
    public class OptionStringParser
    {
        private readonly Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public OptionStringParser(string option)
        {
            if (string.IsNullOrEmpty(option))
            {
                return;
            }

            foreach (var item in option.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int index = item.IndexOf('=');
                if (index < 0)
                {
                    options[item.Trim()] = string.Empty;
                }
                else
                {
                    options[item.Substring(0, index).Trim()] = item.Substring(index + 1).Trim();
                }
            }
        }

        public bool ContainsKey(string key) => options.ContainsKey(key);

        public string this[string key] => options[key];
    }
}
