/*
 * Runs the always-refusing license server on a free loopback port and makes it the default
 * WebRequest proxy for the registration tests. xUnit builds the fixture once for RegistrationTests
 * and disposes it afterwards, restoring the earlier proxy and stopping the listener. The tests
 * check that a refusal's message contains the submitted code and that no encrypted string,
 * registration code, CRM number or host URL is kept.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Ralvator.Reg.Stubs;
using Xunit;

namespace Ralvator.Reg.Tests
{
    /// <summary>
    /// 在本机启动许可证服务器替身，并把请求的代理指向它
    /// </summary>
    public class LicenseServerFixture : IDisposable
    {
        private readonly HttpListener _Listener;
        /// <summary>
        /// The field initializer runs before the constructor replaces the proxy, so this holds the
        /// one in effect beforehand for Dispose to put back.
        /// </summary>
        private readonly IWebProxy _OldProxy = WebRequest.DefaultWebProxy;

        public LicenseServerFixture()
        {
            int port = FreePort();
            this._Listener = LicenseServer.Start(port);
            // Through this proxy, requests made via WebRequest for an absolute URL are sent to the
            // local listener whatever host they name, and its "*" prefix accepts them.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose an unused port, which is read and released at once.
        /// The port is only known to be free at the moment of the probe.
        /// </summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = this._OldProxy;
            this._Listener.Stop();
        }
    }

    /// <summary>
    /// 注册对话框和注册调用，对着总是拒绝的替身；窗体只在这一个类里创建
    /// </summary>
    public class RegistrationTests : IClassFixture<LicenseServerFixture>
    {
        [Fact]
        public void RegFormShowsTheRefusalAndKeepsNothing()
        {
            RegForm form = new RegForm();

            // The returned text is the refusal shown to the user. The asserts below require the
            // form's public results to stay empty after a refusal.
            string errMsg = form.AppQtyRegister("REGFORM-CODE");

            Assert.Contains("REGFORM-CODE", errMsg);
            Assert.Equal("", form.EncryptStr);
            Assert.Equal("", form.RegCode);
            Assert.Equal("", form.CRM_No);
        }

        [Fact]
        public void UserRegFormShowsTheRefusalAndKeepsNothing()
        {
            UserRegForm form = new UserRegForm();

            string errMsg = form.Register("USER-CODE");

            Assert.Contains("USER-CODE", errMsg);
            Assert.Equal("", form.EncryptStr);
            Assert.Equal("", form.RegCode);
            Assert.Equal("", form.CRM_No);
        }

        [Fact]
        public void AoYunQueRegFormShowsTheRefusalAndKeepsNoHostUrl()
        {
            AoYunQueRegForm form = new AoYunQueRegForm();

            string errMsg = form.Register("AOYUNQUE-CODE");

            Assert.Contains("AOYUNQUE-CODE", errMsg);
            Assert.Equal("", form.HostUrl);
        }

        [Fact]
        public void AoYunQueAppRegGivesNothingOnRefusal()
        {
            // On refusal AoYunQueAppReg returns an empty string rather than the server's message.
            Assert.Equal("", RegHelp.AoYunQueAppReg("APP-CODE"));
        }

        [Fact]
        public void RegToAServerOutOfReachFailsWithTheException()
        {
            // The probe listener is stopped, so nothing is expected to listen on this port when
            // Reg connects.
            int closedPort = LicenseServerFixture.FreePort();

            RegResult result = RegHelp.Reg("CODE", "cpu", "disk", "http://127.0.0.1:" + closedPort + "/softwareregister.aspx");

            // A transport failure comes back in the result instead of being thrown: Respcode is
            // "fail" and Respdesc starts with the exception's type name.
            Assert.Equal("fail", result.Respcode);
            Assert.StartsWith("System.Net.WebException", result.Respdesc);
        }
    }
}
