using System;
using System.Collections;
using BraviVia.OOF;
using Microsoft.Win32;
using Xunit;

namespace MediaCenter.Tests
{
	public class PetObjectID : GuidObjectID { }

	public class Pet : AbstractPersistentObject
	{
		string petName;
		int age;
		DateTime born;

		[PersistentAttributeWinReg, PersistentAttributeFile, PersistentAttributeADO]
		public string PetName
		{
			get { return petName; }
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

	public class PersistenceTests
	{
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
					connection.Create();
					connection.Commit();
					BaseWrapperADO.DefaultConnection = DbConnection.CreateConnection(connection.Name);
					return new BaseWrapperADO(typeof(Pet), typeof(PetObjectID));
			}
		}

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
			pm.PrepareStorage();
			Pet pet = (Pet)pm.CreateObject();
			pet.PetName = "Rex 'the' \"dog\"";
			pet.Age = 4;
			pet.Born = new DateTime(2020, 5, 17, 8, 30, 0);
			pet.Create();
			pet.Commit();
			IObjectID id = pet.ObjectID;

			BasePersistenceManager.RemoveAllPersistenceManager();
			pm = new BasePersistenceManager(typeof(Pet));
			pm.AddWrapper(wrapper);
			Pet loaded = (Pet)pm.SelectWithObjectID(id);
			Assert.NotSame(pet, loaded);
			Assert.Equal("Rex 'the' \"dog\"", loaded.PetName);
			Assert.Equal(new DateTime(2020, 5, 17, 8, 30, 0), loaded.Born);

			Query query = new Query(typeof(Pet));
			query.And(new QueryExpressionEqual("Age", 4));
			query.And(new QueryExpressionGreater("Born", new DateTime(2019, 1, 1)));
			Assert.Equal(1, query.Execute().Count);
			query = new Query(typeof(Pet));
			query.And(new QueryExpressionEqual("Age", 5));
			Assert.Equal(0, query.Execute().Count);
		}
	}
}
