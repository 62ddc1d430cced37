/*
 * Checks the CREATE INDEX text DBIndex builds: table, index and field names in square brackets,
 * each field followed by its sort order, fields joined by a comma and a space.
 */
using System;
using DataLayer.Services;
using Xunit;

namespace RenteRo.Tests
{
    public class DBIndexTests
    {
        [Fact]
        public void GetCreateSQL_BracketsNamesAndSeparatesFieldsWithCommas()
        {
            var index = new DBIndex
            {
                Name = "IX_Act",
                Table = "Activities",
                Fields = new[]
                {
                    new DBPair { Key = "DeviceId", Val = "ASC" },
                    new DBPair { Key = "Time", Val = "DESC" }
                }
            };

            Assert.Equal("CREATE INDEX [IX_Act] ON [Activities] ([DeviceId] ASC, [Time] DESC)", index.GetCreateSQL());
        }

        [Fact]
        public void GetCreateSQL_WithoutFieldsThrows()
        {
            var index = new DBIndex { Name = "IX", Table = "T" };

            // With Fields left unset, building the statement throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => index.GetCreateSQL());
        }
    }
}
