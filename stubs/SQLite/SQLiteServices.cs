// Glue, not project code: lets System.Data.SQLite.EF6 1.0.115.5 (the only EF6 provider here) run on
// System.Data.SQLite 2.0.4. Registered in Web.config (entityFramework/providers) under both invariant
// names. Its own provider manifest can't be made (it calls a ParseConnectionString overload that 2.0.4
// dropped), so this builds the manifest itself, from the package's manifest XML plus a `time` store type
// for Coment.Time, and hands SQL generation to the package's services with a package manifest object
// whose date settings are set here (ISO8601); TimeSpan values are written as text hh:mm:ss.fffffff.
using System;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace NDV.SQLiteGlue
{
    public sealed class SQLiteServices : DbProviderServices
    {
        public static readonly SQLiteServices Instance = new SQLiteServices();

        static readonly DbProviderServices Package = (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));
        static readonly Assembly PackageAssembly = typeof(SQLiteProviderFactory).Assembly;
        static readonly DbProviderManifest Manifest = new SQLiteManifest();
        static readonly DbProviderManifest PackageManifest = MakePackageManifest();

        // The package's SQL generator reads only fields of its own manifest type: the date format (ISO8601)
        // and, left at their defaults, the DateTimeKind (Unspecified), format string and binary-GUID flag.
        static DbProviderManifest MakePackageManifest()
        {
            var type = PackageAssembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest");
            var manifest = FormatterServices.GetUninitializedObject(type);
            type.GetField("_dateTimeFormat", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manifest, SQLiteDateFormats.ISO8601);
            return (DbProviderManifest)manifest;
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return Package.CreateCommandDefinition(PackageManifest, TimeAsText(commandTree));
        }

        // The package's INSERT/UPDATE generator has no Time parameters: a TimeSpan is set as its text.
        static DbCommandTree TimeAsText(DbCommandTree tree)
        {
            var insert = tree as DbInsertCommandTree;
            var update = tree as DbUpdateCommandTree;
            var clauses = insert != null ? insert.SetClauses : update != null ? update.SetClauses : null;
            if (clauses == null || !clauses.Cast<DbSetClause>().Any(c => c.Value is DbConstantExpression && ((DbConstantExpression)c.Value).Value is TimeSpan)) return tree;
            var text = clauses.Cast<DbSetClause>().Select(c =>
            {
                var value = c.Value as DbConstantExpression;
                return value != null && value.Value is TimeSpan
                    ? DbExpressionBuilder.SetClause(c.Property, DbExpression.FromString(((TimeSpan)value.Value).ToString(@"hh\:mm\:ss\.fffffff")))
                    : c;
            }).Cast<DbModificationClause>().ToList().AsReadOnly();
            return insert != null
                ? (DbCommandTree)new DbInsertCommandTree(tree.MetadataWorkspace, tree.DataSpace, insert.Target, text, insert.Returning)
                : new DbUpdateCommandTree(tree.MetadataWorkspace, tree.DataSpace, update.Target, update.Predicate, text, update.Returning);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "ISO8601";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return Manifest;
        }

        class SQLiteManifest : DbXmlEnabledProviderManifest
        {
            public SQLiteManifest() : base(ManifestXml()) { }

            static XmlReader ManifestXml()
            {
                string xml;
                using (var s = PackageAssembly.GetManifestResourceStream("System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml"))
                using (var r = new StreamReader(s)) xml = r.ReadToEnd();
                xml = xml.Replace("</Types>", "<Type Name=\"time\" PrimitiveTypeKind=\"Time\"><FacetDescriptions><Precision DefaultValue=\"7\" Constant=\"true\" /></FacetDescriptions></Type></Types>");
                return XmlReader.Create(new StringReader(xml));
            }

            public override TypeUsage GetEdmType(TypeUsage storeType)
            {
                var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
                return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(kind));
            }

            public override TypeUsage GetStoreType(TypeUsage edmType)
            {
                var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
                foreach (var t in GetStoreTypes())
                    if (t.PrimitiveTypeKind == kind) return TypeUsage.CreateDefaultTypeUsage(t);
                throw new ProviderIncompatibleException("SQLite has no store type for " + kind);
            }

            protected override XmlReader GetDbInformation(string informationType)
            {
                throw new ProviderIncompatibleException(informationType);
            }
        }
    }
}
