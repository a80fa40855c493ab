// ORiN2 SDK の ORiN2.ManagedCaoProvBase.ExeCOMServer の代替 (stand-in)。
// COM と CAO エンジンの代わりに、標準入力からホストの呼び出しを 1 行ずつ読み、結果を標準出力に書く。
//   Connect <name> <option> / VariableNames / Get <variable> [<option>] / Put <variable> <value> / Execute <command> / Disconnect
// 値はそのまま、配列は 1 要素 1 行で書き、失敗した呼び出しは "ERROR 0x<HResult> <message>" と書く。入力が終わると戻る。
using System;

namespace ORiN2.ManagedCaoProvBase
{
    /// <summary>
    /// プロセス外 COM サーバ
    /// </summary>
    public class ExeCOMServer
    {
        private readonly Type controllerType;

        private ExeCOMServer(Type controllerType)
        {
            this.controllerType = controllerType;
        }

        public static ExeCOMServer Instance { get; private set; }

        public static void Initialize(Type controllerType)
        {
            Instance = new ExeCOMServer(controllerType);
        }

        public void Run()
        {
            var controller = (CaoManagedProvControllerBase)Activator.CreateInstance(controllerType);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }

                try
                {
                    Print(Call(controller, words));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ERROR 0x{0:X8} {1}", ex.HResult, ex.Message);
                }
            }
        }

        private static object Call(CaoManagedProvControllerBase controller, string[] words)
        {
            string argument1 = words.Length > 1 ? words[1] : string.Empty;
            string argument2 = words.Length > 2 ? words[2] : string.Empty;
            switch (words[0])
            {
                case "Connect":
                    controller.Connect(argument1, argument2);
                    return "OK";
                case "VariableNames":
                    return controller.get_VariableNames(string.Empty);
                case "Get":
                    return controller.AddVariable(argument1, argument2).Value;
                case "Put":
                    controller.AddVariable(argument1, string.Empty).Value = argument2;
                    return "OK";
                case "Execute":
                    return controller.Execute(argument1, null);
                case "Disconnect":
                    controller.Disconnect();
                    return "OK";
                default:
                    throw new NotSupportedException("Unknown call: " + words[0]);
            }
        }

        private static void Print(object value)
        {
            if (value is Array items)
            {
                foreach (var item in items)
                {
                    Console.WriteLine(item);
                }
            }
            else
            {
                Console.WriteLine(value);
            }
        }
    }
}
