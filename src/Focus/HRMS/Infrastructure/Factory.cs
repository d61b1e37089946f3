using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using System;
using System.Collections.Generic;

namespace Focus.HRMS.Infrastructure
{
    /// <summary>
    /// Named registry of the program's services and repositories.
    /// </summary>
    public static class Factory
    {
        private static readonly Dictionary<string, Func<object>> registry = new Dictionary<string, Func<object>>
        {
            { "CommonMethodsRepository", () => new CommonMethodsRepository() },
            { "FileSysDBService", () => new FileSysDBService() },
            { "GeneralService", () => new GeneralService() },
            { "EmployeeRepository", () => new EmployeeRepository() },
            { "ComponentsRepository", () => new ComponentsRepository() },
            { "CandidateService", () => new CandidateService() },
            { "LayoutRepository", () => new LayoutRepository() },
            { "InitiateTrainingEvaluationRepository", () => new InitiateTrainingEvaluationRepository() },
        };

        /// <summary>
        /// Creates the object registered under the given name.
        /// </summary>
        public static T GetObject<T>(string name)
        {
            Func<object> create;
            if (!registry.TryGetValue(name, out create))
                throw new KeyNotFoundException("No object is registered under the name " + name);
            return (T)create();
        }

        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>
        {
            { "EmployeeTranPromoIncreamentService", typeof(EmployeeTranPromoIncreamentService) },
        };

        /// <summary>
        /// Creates the object registered under the given name with the given constructor arguments.
        /// </summary>
        public static T GetObject<T>(string name, object[] args)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
                throw new KeyNotFoundException("No object is registered under the name " + name);
            return (T)Activator.CreateInstance(type, args);
        }

        /// <summary>
        /// Creates an object of the type itself.
        /// </summary>
        public static T GetObject<T>() where T : new()
        {
            return new T();
        }
    }
}
