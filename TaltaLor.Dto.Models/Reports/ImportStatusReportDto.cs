/*
 * Report data for one store: its domain, business entity and store ids, and a Values list, null
 * until set, giving a last import and last content time per PosCategory.
 */
using System;
using System.Collections.Generic;
using TaltaLor.Enumerations;

namespace TaltaLor.Dto.Models.Reports
{
    public class ImportStatusReportDto
    {
        public int DomainId { get; set; }
        public int BusinessEntityId { get; set; }
        public int StoreId { get; set; }
        public List<ImportStatusValueModelDto> Values { get; set; }

    }

    public class ImportStatusValueModelDto
    {
        public PosCategory Category { get; set; }
        public DateTime LastImport { get; set; }
        public DateTime LastContent { get; set; }
    }
}
