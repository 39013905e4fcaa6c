/*
 * Runs the service end to end against a sensor that is a text file. Start writes the sensor
 * contents and a stored state that points the service at that file, then creates the service. Each
 * Reply posts one operation and takes the reply left on its response port. The tests cover
 * readings, read-back of each setting, faults when an entry or the file is missing, and separate
 * channel names.
 */
using System;
using System.IO;
using Microsoft.Ccr.Core;
using Microsoft.Dss.Core.DsspHttp;
using Microsoft.Dss.ServiceModel.Dssp;
using Microsoft.Dss.ServiceModel.DsspServiceBase;
using Robotics;
using W3C.Soap;
using Xunit;

public class Oak_MagRServiceTests
{
	static PortSet Start(string sensor)
	{
		// All tests write the same files in the working directory, replacing what a prior test
		// left.
		File.WriteAllText("sensor.txt", sensor);
		Directory.CreateDirectory("store");
		// The stored state sets devicePath_ to the sensor file just written.
		File.WriteAllText("store/Oak_MagR.xml", "<Oak_MagRState><devicePath_>sensor.txt</devicePath_></Oak_MagRState>");
		return DsspServiceBase.Create(typeof(Oak_MagRService));
	}

	static object Reply<T>(PortSet port, DsspOperation<T> operation) where T : new()
	{
		port.Post(operation);
		// Gives null when nothing was posted back, so the casts in the tests would then fail.
		return operation.ResponsePort.Test();
	}

	static object Reply(PortSet port, string name, string value = null, int channel = 0)
	{
		// The operation type is looked up by name in the Robotics assembly. The cast holds because
		// every setting operation derives from DsspOperation<Oak_MagRSetting>.
		var operation = (DsspOperation<Oak_MagRSetting>)Activator.CreateInstance(typeof(Get).Assembly.GetType("Robotics." + name));
		operation.Body.value_ = value;
		operation.Body.channel_ = channel;
		return Reply(port, operation);
	}

	[Fact]
	public void GetAndHttpGetAnswerTheReadingsUntilTheSensorIsGone()
	{
		var port = Start("Channels=120 -45 300");
		Assert.Equal(new[] { 120, -45, 300 }, ((Oak_MagRState)Reply(port, new Get())).channels_);
		Assert.Equal(new[] { 120, -45, 300 }, ((Oak_MagRState)((HttpResponseType)Reply(port, new HttpGet())).State).channels_);
		// Without the file OakHid.Get gives null, so the update fails and Get answers a fault.
		File.Delete("sensor.txt");
		Assert.Equal("GetHandler failed", ((Fault)Reply(port, new Get())).Reason);
	}

	[Theory]
	[InlineData("ReportMode")]
	[InlineData("LedMode")]
	[InlineData("ReportRate")]
	[InlineData("SampleRate")]
	[InlineData("UserDeviceName")]
	[InlineData("UserChannelName")]
	public void SettingIsReadBack(string setting)
	{
		// The file exists but is empty, so the first Get finds no entry and faults, and the Set
		// then appends "Name=7".
		var port = Start("");
		Assert.Equal("Get" + setting + " failed", ((Fault)Reply(port, "Get" + setting)).Reason);
		Assert.IsType<DefaultSubmitResponseType>(Reply(port, "Set" + setting, "7"));
		Assert.Equal("7", ((Oak_MagRSetting)Reply(port, "Get" + setting)).value_);
	}

	[Fact]
	public void ChannelNamesAreKeptPerChannel()
	{
		var port = Start("");
		Reply(port, "SetUserChannelName", "North", 1);
		Reply(port, "SetUserChannelName", "South", 2);
		// Channel 2 was written under "UserChannelName2", so channel 1 still reads "North".
		Assert.Equal("North", ((Oak_MagRSetting)Reply(port, "GetUserChannelName", null, 1)).value_);
	}
}
