using System.Threading.Tasks;
using Dapper;
using SysaTro.Module.WCS.Application.areaService;
using SysaTro.Module.WCS.Application.areaService.ViewModels;
using SysaTro.Module.WCS.Domain.area;
using SysaTro.Module.WCS.Domain.area.Models;
using Xunit;

namespace SysaTro.Module.WCS.Tests
{
    [Collection("wcs")]
    public class SetupDataTests
    {
        private readonly WcsFixture _wcs;

        public SetupDataTests(WcsFixture wcs)
        {
            _wcs = wcs;
        }

        [Fact]
        public async Task Area_maintenance_refuses_a_duplicate_code_and_deletes_softly()
        {
            var areas = _wcs.Get<IareaService>();
            Assert.True((await areas.Add(new areaAddModel { areaCode = "AREA-M", areaName = "Area M" })).Successful);
            Assert.False((await areas.Add(new areaAddModel { areaCode = "AREA-M", areaName = "Again" })).Successful);

            var rows = ((IResultModel<QueryResultModel<areaEntity>>)await areas.Query(new areaQueryModel())).Data.Rows;
            var area = Assert.Single(rows, a => a.areaCode == "AREA-M");
            var edit = (IResultModel<areaUpdateModel>)await areas.Edit((int)area.Id);
            Assert.Equal("Area M", edit.Data.areaName);

            edit.Data.areaName = "Area M2";
            Assert.True((await areas.Update(edit.Data)).Successful);
            Assert.Equal("Area M2", ((IResultModel<areaEntity>)await areas.Get((int)area.Id)).Data.areaName);
            Assert.True((await areas.Get(0)).Successful);

            Assert.True((await areas.Delete((int)area.Id)).Successful);
            Assert.False((await areas.Get((int)area.Id)).Successful);
            Assert.False((await areas.Edit((int)area.Id)).Successful);
            using var con = _wcs.Connection();
            Assert.True(con.ExecuteScalar<bool>("SELECT Deleted FROM area WHERE Id = @Id", new { area.Id }));
        }
    }
}
