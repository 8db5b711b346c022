using System;
using System.Data;

namespace DALTELIX.SMM.ServiceMetadataManagement
{
    /// <summary>
    /// Typed DataSet of the two assignment screens: the entity types of a domain (ENTITY_TYPE) and
    /// the traits of an entity type (TRAIT, a child of ENTITY_TYPE), with the catalogs their grid
    /// drop-downs pick from (ENTITY_TYPE_ALL, TRAIT_ALL) and the entity types each trait is
    /// assigned to (ASSIGNED_DET, a child of TRAIT_ALL).
    /// </summary>
    public class AssignmentDS : DataSet
    {
        public AssignmentDS()
        {
            DataSetName = "AssignmentDS";
            Tables.Add(new ENTITY_TYPEDataTable());
            Tables.Add(new ENTITY_TYPE_ALLDataTable());
            Tables.Add(new TRAITDataTable());
            Tables.Add(new TRAIT_ALLDataTable());
            Tables.Add(new ASSIGNED_DETDataTable());
            Relations.Add("ENTITY_TYPE_TRAIT", ENTITY_TYPE.Columns["ENTITY_TYPE_ID"], TRAIT.Columns["ENTITY_TYPE_ID"]);
            Relations.Add("TRAIT_ALL_ASSIGNED_DET", TRAIT_ALL.Columns["TRAIT_ID"], ASSIGNED_DET.Columns["TRAIT_ID"]);
        }

        public ENTITY_TYPEDataTable ENTITY_TYPE { get { return (ENTITY_TYPEDataTable)Tables["ENTITY_TYPE"]; } }
        public ENTITY_TYPE_ALLDataTable ENTITY_TYPE_ALL { get { return (ENTITY_TYPE_ALLDataTable)Tables["ENTITY_TYPE_ALL"]; } }
        public TRAITDataTable TRAIT { get { return (TRAITDataTable)Tables["TRAIT"]; } }
        public TRAIT_ALLDataTable TRAIT_ALL { get { return (TRAIT_ALLDataTable)Tables["TRAIT_ALL"]; } }
        public ASSIGNED_DETDataTable ASSIGNED_DET { get { return (ASSIGNED_DETDataTable)Tables["ASSIGNED_DET"]; } }

        /// <summary>
        /// A table whose rows are TRow. CreateInstance keeps the type when the table is cloned, as
        /// GetChanges does, and NewRowFromBuilder makes its rows typed.
        /// </summary>
        public abstract class TypedTable<TRow> : DataTable where TRow : DataRow
        {
            protected TypedTable(string name, params object[] columns) : base(name)
            {
                // columns holds name and type pairs
                for (int i = 0; i < columns.Length; i += 2)
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }

            public int Count { get { return Rows.Count; } }

            protected TRow NewTypedRow() { return (TRow)NewRow(); }

            protected void AddTypedRow(TRow row) { Rows.Add(row); }

            protected override Type GetRowType() { return typeof(TRow); }

            protected override DataTable CreateInstance() { return (DataTable)Activator.CreateInstance(GetType()); }
        }

        public class ENTITY_TYPEDataTable : TypedTable<ENTITY_TYPERow>
        {
            public ENTITY_TYPEDataTable() : base("ENTITY_TYPE", "ENTITY_TYPE_ID", typeof(int), "IDENTIFIER", typeof(string), "NAME", typeof(string))
            {
                Columns["ENTITY_TYPE_ID"].AutoIncrement = true;
                Columns["ENTITY_TYPE_ID"].AutoIncrementSeed = 1;
                PrimaryKey = new DataColumn[] { Columns["ENTITY_TYPE_ID"] };
            }
            public ENTITY_TYPERow NewENTITY_TYPERow() { return NewTypedRow(); }
            public void AddENTITY_TYPERow(ENTITY_TYPERow row) { AddTypedRow(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ENTITY_TYPERow(builder); }
        }

        public class ENTITY_TYPE_ALLDataTable : TypedTable<ENTITY_TYPE_ALLRow>
        {
            public ENTITY_TYPE_ALLDataTable() : base("ENTITY_TYPE_ALL", "IDENTIFIER", typeof(string), "NAME", typeof(string)) { }
            public ENTITY_TYPE_ALLRow AddENTITY_TYPE_ALLRow(string IDENTIFIER, string NAME)
            {
                ENTITY_TYPE_ALLRow row = NewTypedRow();
                row.IDENTIFIER = IDENTIFIER;
                row.NAME = NAME;
                AddTypedRow(row);
                return row;
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ENTITY_TYPE_ALLRow(builder); }
        }

        public class TRAITDataTable : TypedTable<TRAITRow>
        {
            public TRAITDataTable() : base("TRAIT", "IDENTIFIER", typeof(string), "IS_MANDATORY", typeof(bool), "DATA_TYPE", typeof(string), "ENTITY_TYPE_ID", typeof(int)) { }
            public TRAITRow NewTRAITRow() { return NewTypedRow(); }
            public void AddTRAITRow(TRAITRow row) { AddTypedRow(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TRAITRow(builder); }
        }

        public class TRAIT_ALLDataTable : TypedTable<TRAIT_ALLRow>
        {
            public TRAIT_ALLDataTable() : base("TRAIT_ALL", "IDENTIFIER", typeof(string), "DATA_TYPE", typeof(string), "TRAIT_ID", typeof(int))
            {
                PrimaryKey = new DataColumn[] { Columns["TRAIT_ID"] };
            }
            public TRAIT_ALLRow AddTRAIT_ALLRow(string IDENTIFIER, string DATA_TYPE, int TRAIT_ID)
            {
                TRAIT_ALLRow row = NewTypedRow();
                row.IDENTIFIER = IDENTIFIER;
                row.DATA_TYPE = DATA_TYPE;
                row.TRAIT_ID = TRAIT_ID;
                AddTypedRow(row);
                return row;
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TRAIT_ALLRow(builder); }
        }

        public class ASSIGNED_DETDataTable : TypedTable<ASSIGNED_DETRow>
        {
            public ASSIGNED_DETDataTable() : base("ASSIGNED_DET", "TRAIT_ID", typeof(int), "ENTITY_TYPE_IDENTIFIER", typeof(string)) { }
            public ASSIGNED_DETRow NewASSIGNED_DETRow() { return NewTypedRow(); }
            public void AddASSIGNED_DETRow(ASSIGNED_DETRow row) { AddTypedRow(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ASSIGNED_DETRow(builder); }
        }

        public class ENTITY_TYPERow : DataRow
        {
            internal ENTITY_TYPERow(DataRowBuilder builder) : base(builder) { }
            public int ENTITY_TYPE_ID { get { return (int)this["ENTITY_TYPE_ID"]; } set { this["ENTITY_TYPE_ID"] = value; } }
            public string IDENTIFIER { get { return (string)this["IDENTIFIER"]; } set { this["IDENTIFIER"] = value; } }
            public string NAME { get { return (string)this["NAME"]; } set { this["NAME"] = value; } }
        }

        public class ENTITY_TYPE_ALLRow : DataRow
        {
            internal ENTITY_TYPE_ALLRow(DataRowBuilder builder) : base(builder) { }
            public string IDENTIFIER { get { return (string)this["IDENTIFIER"]; } set { this["IDENTIFIER"] = value; } }
            public string NAME { get { return (string)this["NAME"]; } set { this["NAME"] = value; } }
        }

        public class TRAITRow : DataRow
        {
            internal TRAITRow(DataRowBuilder builder) : base(builder) { }
            public string IDENTIFIER { get { return (string)this["IDENTIFIER"]; } set { this["IDENTIFIER"] = value; } }
            public bool IS_MANDATORY { get { return (bool)this["IS_MANDATORY"]; } set { this["IS_MANDATORY"] = value; } }
            public string DATA_TYPE { get { return (string)this["DATA_TYPE"]; } set { this["DATA_TYPE"] = value; } }
            public int ENTITY_TYPE_ID { get { return (int)this["ENTITY_TYPE_ID"]; } set { this["ENTITY_TYPE_ID"] = value; } }
        }

        public class TRAIT_ALLRow : DataRow
        {
            internal TRAIT_ALLRow(DataRowBuilder builder) : base(builder) { }
            public string IDENTIFIER { get { return (string)this["IDENTIFIER"]; } set { this["IDENTIFIER"] = value; } }
            public string DATA_TYPE { get { return (string)this["DATA_TYPE"]; } set { this["DATA_TYPE"] = value; } }
            public int TRAIT_ID { get { return (int)this["TRAIT_ID"]; } set { this["TRAIT_ID"] = value; } }
        }

        public class ASSIGNED_DETRow : DataRow
        {
            internal ASSIGNED_DETRow(DataRowBuilder builder) : base(builder) { }
            public int TRAIT_ID { get { return (int)this["TRAIT_ID"]; } set { this["TRAIT_ID"] = value; } }
            public string ENTITY_TYPE_IDENTIFIER { get { return (string)this["ENTITY_TYPE_IDENTIFIER"]; } set { this["ENTITY_TYPE_IDENTIFIER"] = value; } }
            public TRAIT_ALLRow TRAIT_ALLRow { get { return (TRAIT_ALLRow)GetParentRow("TRAIT_ALL_ASSIGNED_DET"); } }
        }
    }
}
