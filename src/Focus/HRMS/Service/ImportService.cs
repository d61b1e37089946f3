/*
 * Implements IImportService with no members of its own.
 */
using Focus.HRMS.DS.Service;

namespace Focus.HRMS.Service
{
    public class ImportService : IImportService
    {
    }
}
