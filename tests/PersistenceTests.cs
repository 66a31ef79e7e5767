/*
 * Tests of the persistence library against registry, file and database storage, using a Pet type
 * with three stored properties and a Kennel type holding a list. Most tests first clear every
 * persistence manager and register their object ID types. They then build a manager, add a storage
 * wrapper and prepare storage before creating objects. Reloading goes through a fresh manager over
 * the same wrapper, so values must come back from storage. Further tests cover a failing file
 * write, a subquery run again, a property query answered through a callback, and how Or and And
 * simplify around an always-true operand.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	/// <summary>
	/// Object ID type for Pet; tests register it with ObjectIDManager before creating pets, and
	/// wrappers take it alongside the object type.
	/// </summary>
	public class PetObjectID : GuidObjectID { }

	/// <summary>
	/// Persistent test object whose three properties carry attributes for registry, file and
	/// database storage, so the same type runs through every wrapper that Wrapper builds.
	/// </summary>
	public class Pet : AbstractPersistentObject
	{
		string petName;
		int age;
		DateTime born;

		[PersistentAttributeWinReg, PersistentAttributeFile, PersistentAttributeADO]
		public string PetName
		{
			get { return petName; }
			// The old value is read before the field changes so FirePropertyChange receives both
			// old and new values; every setter in these types follows the same order.
			set { string old = petName; petName = value; FirePropertyChange("PetName", old, value); }
		}

		[PersistentAttributeWinReg, PersistentAttributeFile, PersistentAttributeADO]
		public int Age
		{
			get { return age; }
			set { int old = age; age = value; FirePropertyChange("Age", old, value); }
		}

		[PersistentAttributeWinReg, PersistentAttributeFile, PersistentAttributeADO]
		public DateTime Born
		{
			get { return born; }
			set { DateTime old = born; born = value; FirePropertyChange("Born", old, value); }
		}
	}

	public class KennelObjectID : GuidObjectID { }

	/// <summary>
	/// Persistent object holding a list; its Dogs property is marked for file storage only, so the
	/// tests store it through the file wrapper.
	/// </summary>
	public class Kennel : AbstractPersistentObject
	{
		ArrayList dogs;

		[PersistentAttributeFile]
		public ArrayList Dogs
		{
			get { return dogs; }
			set { ArrayList old = dogs; dogs = value; FirePropertyChange("Dogs", old, value); }
		}
	}

	public class PersistenceTests
	{
		/// <summary>
		/// Builds a Pet wrapper: "registry" gives a fresh GUID-named key under the current user,
		/// "file" a fresh folder passed with a trailing slash, and any other kind a new database.
		/// The database branch names connection and database after a new GUID so runs do not share
		/// storage, and it sets the static BaseWrapperADO.DefaultConnection before constructing a
		/// wrapper that is given no connection itself.
		/// </summary>
		static IWrapper Wrapper(string kind)
		{
			switch (kind)
			{
				case "registry":
					return new BaseWrapperWinReg(typeof(Pet), typeof(PetObjectID), @"Software\MediaCenterTests\" + Guid.NewGuid().ToString("N"), Registry.CurrentUser);
				case "file":
					return new BaseWrapperFileDirect(typeof(Pet), typeof(PetObjectID), TestFiles.NewFolder() + "/");
				default:
					new DbConnectionPersistenceManager();
					DbConnection connection = new DbConnection();
					connection.Name = "Tests" + Guid.NewGuid().ToString("N");
					connection.ConnectionClassAssembly = "SqlServer";
					connection.ConnectionClass = "SqlServer.SqlConnection";
					connection.Database = connection.Name;
					// Create and Commit come before CreateConnection, which receives only the
					// connection's name.
					connection.Create();
					connection.Commit();
					BaseWrapperADO.DefaultConnection = DbConnection.CreateConnection(connection.Name);
					return new BaseWrapperADO(typeof(Pet), typeof(PetObjectID));
			}
		}

		/// <summary>
		/// Runs once per storage kind; each case gets its own key, folder or database from Wrapper.
		/// </summary>
		[Theory]
		[InlineData("registry")]
		[InlineData("file")]
		[InlineData("ado")]
		public void ObjectSavedLoadedAgainAndFoundByQuery(string kind)
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(PetObjectID));
			IWrapper wrapper = Wrapper(kind);
			BasePersistenceManager pm = new BasePersistenceManager(typeof(Pet));
			pm.AddWrapper(wrapper);
			// PrepareStorage is called once, before the first object is created.
			pm.PrepareStorage();
			Pet pet = (Pet)pm.CreateObject();
			// Single and double quotes in the name check that the storage returns characters that
			// quoted text formats treat specially.
			pet.PetName = "Rex 'the' \"dog\"";
			pet.Age = 4;
			pet.Born = new DateTime(2020, 5, 17, 8, 30, 0);
			pet.Create();
			pet.Commit();
			IObjectID id = pet.ObjectID;

			// Clearing every manager and building a new one over the same wrapper makes the load
			// read from storage; NotSame below confirms that a different instance comes back.
			BasePersistenceManager.RemoveAllPersistenceManager();
			pm = new BasePersistenceManager(typeof(Pet));
			pm.AddWrapper(wrapper);
			Pet loaded = (Pet)pm.SelectWithObjectID(id);
			Assert.NotSame(pet, loaded);
			Assert.Equal("Rex 'the' \"dog\"", loaded.PetName);
			Assert.Equal(new DateTime(2020, 5, 17, 8, 30, 0), loaded.Born);

			// Age equal to 4 and Born after the earlier date both match the one stored pet, so the
			// count is 1; Age 5 matches nothing, giving 0.
			Query query = new Query(typeof(Pet));
			query.And(new QueryExpressionEqual("Age", 4));
			query.And(new QueryExpressionGreater("Born", new DateTime(2019, 1, 1)));
			Assert.Equal(1, query.Execute().Count);
			query = new Query(typeof(Pet));
			query.And(new QueryExpressionEqual("Age", 5));
			Assert.Equal(0, query.Execute().Count);
		}

		[Fact]
		public void BackslashBeforeLetterStoredInDatabaseLoadedAgainUnchanged()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(PetObjectID));
			IWrapper wrapper = Wrapper("ado");
			BasePersistenceManager pm = new BasePersistenceManager(typeof(Pet));
			pm.AddWrapper(wrapper);
			pm.PrepareStorage();
			Pet pet = (Pet)pm.CreateObject();
			// Backslashes stand before letters that look like escape sequences, next to an
			// apostrophe and a real newline; the loaded name must match character for character.
			pet.PetName = "C:\\new\\tom's\\rex\nline";
			pet.Create();
			pet.Commit();

			BasePersistenceManager.RemoveAllPersistenceManager();
			pm = new BasePersistenceManager(typeof(Pet));
			pm.AddWrapper(wrapper);
			Assert.Equal("C:\\new\\tom's\\rex\nline", ((Pet)pm.SelectWithObjectID(pet.ObjectID)).PetName);
		}

		[Fact]
		public void ArrayWithEmptyItemSavedAndLoadedAgain()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(PetObjectID));
			ObjectIDManager.Instance.AddType(typeof(KennelObjectID));
			// The kennel is stored through the file wrapper, the only storage its Dogs property is
			// marked for.
			IWrapper wrapper = new BaseWrapperFileDirect(typeof(Kennel), typeof(KennelObjectID), TestFiles.NewFolder() + "/");
			BasePersistenceManager pm = new BasePersistenceManager(typeof(Kennel));
			pm.AddWrapper(wrapper);
			pm.PrepareStorage();
			Kennel kennel = (Kennel)pm.CreateObject();
			BaseComplexAttribute rex = new BaseComplexAttribute();
			// Points at a new pet ID that is never stored; only the ID is set.
			rex.ChildObjectID = GuidObjectID.CreateNewObjectID(typeof(PetObjectID));
			// The second entry is no persistent object and is stored as an empty item.
			kennel.Dogs = new ArrayList(new object[] { rex, "stray" });
			kennel.Create();
			kennel.Commit();
			IObjectID id = kennel.ObjectID;

			BasePersistenceManager.RemoveAllPersistenceManager();
			pm = new BasePersistenceManager(typeof(Kennel));
			pm.AddWrapper(wrapper);
			Kennel loaded = (Kennel)pm.SelectWithObjectID(id);
			Assert.NotNull(loaded);
			// Of the two entries only the complex attribute comes back: the empty item is not
			// returned and does not stop the kennel from loading.
			Assert.Equal(1, loaded.Dogs.Count);
		}

		[Fact]
		public void PetFileNotWrittenFailsCommit()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(PetObjectID));
			string folder = TestFiles.NewFolder();
			BasePersistenceManager pm = new BasePersistenceManager(typeof(Pet));
			pm.AddWrapper(new BaseWrapperFileDirect(typeof(Pet), typeof(PetObjectID), folder + "/"));
			Pet pet = (Pet)pm.CreateObject();
			pet.Create();
			// The first commit writes the pet's file into the folder, where the search below finds
			// it.
			pet.Commit();
			// A folder now stands where the pet's file is, so the file cannot be written again.
			string file = System.IO.Directory.GetFiles(folder, "*.xml", System.IO.SearchOption.AllDirectories)[0];
			System.IO.File.Delete(file);
			System.IO.Directory.CreateDirectory(file);
			pet.Age = 5;
			// Any exception type is accepted; the pet must then not be left in the persistent
			// state.
			Assert.ThrowsAny<Exception>(() => pet.Commit());
			Assert.NotEqual(ObjectState.StatePersistent, pet.State);
		}

		[Fact]
		public void NegatedInQueryRunAgainSeesNewObjects()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(PetObjectID));
			BasePersistenceManager pm = new BasePersistenceManager(typeof(Pet));
			pm.AddWrapper(Wrapper("file"));
			pm.PrepareStorage();
			// Two pets, ages 4 and 5.
			foreach (int age in new int[] { 4, 5 })
			{
				Pet pet = (Pet)pm.CreateObject();
				pet.Age = age;
				pet.Create();
				pet.Commit();
			}
			Query four = new Query(typeof(Pet));
			four.And(new QueryExpressionEqual("Age", 4));
			Query query = new Query(typeof(Pet));
			// Not In over subquery four: ages {4, 5}, four finds {4}, so one pet (age 5) remains.
			query.And(new QueryExpressionNot(new QueryExpressionIn(null, four)));
			Assert.Equal(1, query.Execute().Count);

			Pet puppy = (Pet)pm.CreateObject();
			puppy.Age = 4;
			puppy.Create();
			puppy.Commit();
			// A second age-4 pet must still leave 1: the subquery runs again and excludes the
			// puppy, whereas a subquery result kept from the first run would let it through and
			// give 2.
			Assert.Equal(1, query.Execute().Count);
		}

		[Fact]
		public void PropertyQueryWithCallbackHandsItThePropertyValues()
		{
			BasePersistenceManager.RemoveAllPersistenceManager();
			ObjectIDManager.Instance.AddType(typeof(PetObjectID));
			BasePersistenceManager pm = new BasePersistenceManager(typeof(Pet));
			pm.AddWrapper(Wrapper("file"));
			pm.PrepareStorage();
			Pet pet = (Pet)pm.CreateObject();
			pet.Age = 4;
			pet.Create();
			pet.Commit();
			IQueryResult result = null;
			System.Threading.ManualResetEvent done = new System.Threading.ManualResetEvent(false);
			PropertyQuery query = new PropertyQuery(typeof(Pet), "Age");
			query.Callback = delegate(object sender, IQueryResult r) { result = r; done.Set(); };
			// With a callback set, Execute throws QueryDelayedException and the result reaches the
			// callback instead; the event lets the test wait up to ten seconds for it.
			Assert.Throws<QueryDelayedException>(() => query.Execute());
			Assert.True(done.WaitOne(10000));
			// The items are property values, here the stored age boxed as an int, not Pet objects.
			Assert.Equal((object)4, result.Items[0]);
		}

		[Fact]
		public void OrWithAlwaysTrueOperandCompilesToTrue()
		{
			IQueryExpression age = new QueryExpressionEqual("Age", 4);
			// Or with an always-true operand compiles to "true" whichever side the operand is on.
			Assert.Equal("true", new QueryExpressionOr(new QueryExpressionTrue(), age).SourceCode);
			Assert.Equal("true", new QueryExpressionOr(age, new QueryExpressionTrue()).SourceCode);
			// And with true reduces to the other operand's source code.
			Assert.Equal(((ICompilableQueryExpression)age).SourceCode, new QueryExpressionAnd(new QueryExpressionTrue(), age).SourceCode);
		}
	}
}
