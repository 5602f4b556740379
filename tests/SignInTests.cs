using Xunit;

namespace LanvoLia.Tests
{
    public class SignInTests : IClassFixture<Baza>
    {
        [Fact]
        public void Sign_in_takes_worker_and_rights_and_refuses_wrong_password()
        {
            Assert.True(Util.Set_auth("admin", "1234"));
            Assert.Equal("Иванов Иван Иванович", Util.SotrAuth.Fio);
            Assert.Equal("Добрый день", Util.SotrAuth.Priv);
            Assert.True(Util.SotrAuth.Prava.Postavka);
            Assert.False(Util.SotrAuth.Prava.Spisanie);
            Assert.False(Util.Set_auth("admin", "4321"));
            Assert.False(Util.Set_auth("nobody", "1234"));
        }
    }
}
