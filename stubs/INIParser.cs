// A small stand-in for the INI save-file class that mainGameScript calls, not that class itself:
// Open, ReadValue, WriteValue and Close, with the reading and writing of the file handed on to the
// NuGet package ini-parser-netstandard. Numbers are kept in invariant culture.
using System.Globalization;
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

public class INIParser
{
	private string path;
	private IniData data;
	
	public void Open(string path)
	{
		this.path = path;
		data = File.Exists(path) ? new FileIniDataParser().ReadFile(path) : new IniData();
	}
	
	// A missing file, section or key gives the default.
	public int ReadValue(string section, string key, int defaultValue)
	{
		int value;
		return int.TryParse(data[section]?[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}
	
	public double ReadValue(string section, string key, double defaultValue)
	{
		double value;
		return double.TryParse(data[section]?[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}
	
	public void WriteValue(string section, string key, int value)
	{
		data.Sections.AddSection(section);
		data[section][key] = value.ToString(CultureInfo.InvariantCulture);
	}
	
	public void WriteValue(string section, string key, double value)
	{
		data.Sections.AddSection(section);
		data[section][key] = value.ToString("R", CultureInfo.InvariantCulture);
	}
	
	// Writes the file with what was read and written since Open.
	public void Close()
	{
		new FileIniDataParser().WriteFile(path, data, Encoding.UTF8);
	}
}
