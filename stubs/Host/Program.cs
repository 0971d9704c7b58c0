// Stand-in for the phone: reads one command a line from standard input; end of input ends the run.
using MimeBex.Host;

var host = new PhoneHost();
Console.WriteLine(PhoneHost.Help);
Console.Write(host.Start());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
    Console.Write(host.Do(line));
