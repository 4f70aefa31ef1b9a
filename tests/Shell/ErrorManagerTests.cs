using Pro.GardeLio;
using Xunit;

namespace QH360Enterprise.Tests.Shell
{
    public class ErrorManagerTests
    {
        [Fact]
        public void KnownCodeGivesItsMessageUnknownCodeTheFallback()
        {
            Assert.Equal("否定关键词总行数不能超过200行", ErrorManager.GetErrorMessage(40405));
            Assert.Equal("未知系统错误(12345)", ErrorManager.GetErrorMessage("12345"));
            Assert.True(ErrorManager.ExistErrorCode(80101));
            Assert.False(ErrorManager.ExistErrorCode("12345"));

            ValidResult aResult = ErrorManager.GetValidationResult(1025L);
            Assert.True(aResult.IsError);
            Assert.Equal(1025, aResult.ErrorCode);
            Assert.Equal("否定关键词长度不能超过40个字符", aResult.Message);
        }
    }
}
