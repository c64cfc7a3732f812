using System;
using Castle.DynamicProxy;
using Telbebex.TransferFiles.Tools.Helpers.CustomAttributes;
using Telbebex.TransferFiles.Tools.Models.Files;
using Telbebex.TransferFiles.Tools.Services.Data;
using Xunit;

namespace Telbebex.Tests.TransferFiles
{
    public class UpdateEntityDataTests
    {
        private class FileNote
        {
            [MapData]
            public string Description { get; set; }

            [MapData]
            public long? DocumentTypeId { get; set; }

            [MapData]
            public int PaymentTypeId { get; set; }
        }

        [Fact]
        public void MarkedPropertiesOfTheNewFileLandOnAProxyOfTheOld()
        {
            var old = new ProxyGenerator().CreateClassProxy<UploadedFileDTO>();
            old.SenderEmail = "old@mail.bg";
            var fresh = new UploadedFileDTO
            {
                Id = 7,
                FileName = "фактура",
                PartnerName = "Клиент ЕООД",
                DataFiles = new byte[] { 1, 2 },
                UploadDate = new DateTime(2026, 12, 10),
                CompanyId = 3,
                SenderEmail = "new@mail.bg",
                UploadedFileAdditionalData = new UploadedFileAdditionalDataDTO()
            };

            UpdateEntityDataService.UpdateEntityData<MapDataAttribute>(old, fresh);

            Assert.Equal((7, "фактура", "Клиент ЕООД", 3), (old.Id, old.FileName, old.PartnerName, old.CompanyId));
            Assert.Equal(new DateTime(2026, 12, 10), old.UploadDate);
            Assert.Same(fresh.DataFiles, old.DataFiles);
            Assert.Equal("old@mail.bg", old.SenderEmail);
            Assert.Null(old.UploadedFileAdditionalData);
        }

        [Fact]
        public void OnlyTheChosenMarkOnMatchingTypesIsCopied()
        {
            var note = new FileNote { Description = "нов", DocumentTypeId = 5, PaymentTypeId = 2 };
            var old = new UploadedFileAdditionalDataDTO { Description = "стар" };
            var oldProxy = new ProxyGenerator().CreateClassProxy<UploadedFileAdditionalDataDTO>();

            UpdateEntityDataService.UpdateEntityData<MapDataAttribute>(old, note);
            UpdateEntityDataService.UpdateEntityData<MapDataAttribute>(oldProxy, new UploadedFileDTO());
            UpdateEntityDataService.UpdateEntityData<UpdateDataAttribute>(old, new UploadedFileAdditionalDataDTO { Description = "нов" });
            Assert.Equal("стар", old.Description);
            Assert.Null(oldProxy.Description);

            UpdateEntityDataService.UpdateEntityData<MapDataAttribute>(old, note, ignoreType: true);
            Assert.Equal(("нов", 5L, 2), (old.Description, old.DocumentTypeId, old.PaymentTypeId));
        }
    }
}
