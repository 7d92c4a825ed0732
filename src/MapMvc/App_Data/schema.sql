-- Tables of the NDV database (SQLite), one per entity of Models/NDV.ssdl, with its store types.
-- The database file is made from this file and sample.sql:
--   cat src/MapMvc/App_Data/schema.sql src/MapMvc/App_Data/sample.sql | sqlite3 src/MapMvc/App_Data/NDV.sqlite
-- Keys with AUTOINCREMENT are the ones the site inserts without an id.

CREATE TABLE "Area" (
  "Area_ID" int NOT NULL PRIMARY KEY,
  "Area_Type" nvarchar,
  "District_ID" int
);
CREATE TABLE "Attribute" (
  "Attribute_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Attribute_Name" nvarchar,
  "Flag" int
);
CREATE TABLE "Attribute_Info" (
  "ID" int NOT NULL PRIMARY KEY,
  "Location_ID" int,
  "Scenerio_ID" int,
  "Statistics" nvarchar,
  "Date" datetime
);
CREATE TABLE "Coment" (
  "Coment_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "User_ID" int,
  "Post_ID" int,
  "Coment_Text" nvarchar,
  "Like" int,
  "Dislike" int,
  "Rating" int,
  "Date" datetime,
  "Time" time
);
CREATE TABLE "DbfToNDV" (
  "Id" int NOT NULL PRIMARY KEY,
  "Dbf_ID" int,
  "Dbf_Loc_Name" nvarchar,
  "NDV_ID" int,
  "NDV_Loc_Name" nvarchar
);
CREATE TABLE "District" (
  "District_ID" int NOT NULL PRIMARY KEY,
  "District_Name" nvarchar,
  "Occupied_Area" nvarchar,
  "Province_ID" int
);
CREATE TABLE "Education_Fields" (
  "Agr_Group" int NOT NULL PRIMARY KEY,
  "Area_ID" int,
  "Engineering" integer,
  "TIB_Health" integer,
  "Law" integer,
  "Agreculture" integer,
  "Commercial_Business" integer,
  "Teaching" integer,
  "Religious_Education" integer,
  "Others" integer
);
CREATE TABLE "Eucation" (
  "Agr_Group" int NOT NULL PRIMARY KEY,
  "Area_ID" int,
  "Below_Primary" integer,
  "Primary" integer,
  "Middle" integer,
  "Matric" integer,
  "Inter" integer,
  "BA_BSc" integer,
  "MA_MSc" integer,
  "Diploma" integer,
  "Others" integer
);
CREATE TABLE "File" (
  "File_ID" int NOT NULL PRIMARY KEY,
  "User_ID" int,
  "File_Location" nvarchar,
  "File_Type" nvarchar
);
CREATE TABLE "Literacy" (
  "Age_group" int NOT NULL PRIMARY KEY,
  "Area_ID" int,
  "Male" integer,
  "Female" integer,
  "Both_Sex" integer
);
CREATE TABLE "Location" (
  "Location_ID" int NOT NULL PRIMARY KEY,
  "Province_ID" int,
  "District_ID" int,
  "Tehsil_ID" int,
  "UC_ID" int
);
CREATE TABLE "Mother_Language" (
  "Gender" nvarchar,
  "Area_ID" int NOT NULL PRIMARY KEY,
  "Urdu" integer,
  "Punjabi" integer,
  "Pushto" integer,
  "Balochi" integer,
  "Saraiki" integer,
  "Others" integer
);
CREATE TABLE "Multi_Value" (
  "ID" int NOT NULL PRIMARY KEY,
  "Scenerio_ID" int,
  "M_Attr_Name" nvarchar,
  "M_Attr_Value" integer
);
CREATE TABLE "New_People_Data" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Scenerio_ID" int,
  "Multi_Value_Name" nvarchar,
  "Multi_Value_Stats" integer
);
CREATE TABLE "Population" (
  "Age_Group" int NOT NULL PRIMARY KEY,
  "Male" integer,
  "Female" integer,
  "Both_Sex" integer,
  "Area_ID" int
);
CREATE TABLE "Post" (
  "Post_ID" int NOT NULL PRIMARY KEY,
  "User_ID" int,
  "File_ID" int
);
CREATE TABLE "Problem_Post" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "User_ID" int NOT NULL,
  "Problem" nvarchar,
  "Like" int,
  "Dislike" int,
  "Report" int,
  "Time" datetime
);
CREATE TABLE "Province" (
  "Province_ID" int NOT NULL PRIMARY KEY,
  "Province_Name" nvarchar,
  "Occupied_Area" nvarchar,
  "No_of_Districts" int
);
CREATE TABLE "Read_Holly_Book" (
  "Religion_ID" int NOT NULL PRIMARY KEY,
  "Religion_Name" blob,
  "Male_Can_Read" int,
  "Female_Can_Read" int,
  "Male_Cannot_Read" int,
  "Female_Cannot_Read" int,
  "Area_ID" int
);
CREATE TABLE "Scenerio" (
  "Scenerio_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Location_ID" int,
  "Age" nvarchar,
  "Gender" nvarchar,
  "Year" int,
  "Attribute_ID" int
);
CREATE TABLE "Sub_Attribute" (
  "SubAttr_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "SubAttr_Name" nvarchar,
  "Attribute_ID" int
);
CREATE TABLE "Tehsil" (
  "Tehsil_ID" int NOT NULL PRIMARY KEY,
  "Tehsil_Name" nvarchar,
  "District_ID" int,
  "Occupied_Area" real
);
CREATE TABLE "Town" (
  "Town_ID" int NOT NULL PRIMARY KEY,
  "Town_Name" nvarchar,
  "Area_Occupied" real,
  "Tehsil_ID" int
);
CREATE TABLE "Union_Council" (
  "UC_ID" int NOT NULL PRIMARY KEY,
  "UC_Name" nvarchar,
  "Area_Occupied" real,
  "Town_ID" int
);
CREATE TABLE "User_Info" (
  "User_ID" INTEGER PRIMARY KEY AUTOINCREMENT,
  "First_Name" nvarchar,
  "Last_Name" nvarchar,
  "Email" nvarchar,
  "Password" nvarchar,
  "Gender" nvarchar,
  "Location" nvarchar,
  "CNIC_No" nvarchar,
  "Phone_No" nvarchar,
  "DOB" nvarchar,
  "Job" nvarchar,
  "Qualification" nvarchar,
  "Blocked" int
);
CREATE TABLE "UserMessage" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Username" nvarchar,
  "Email" nvarchar,
  "PhoneNo" nvarchar,
  "Message" nvarchar
);
CREATE TABLE "Value" (
  "Value_ID" int NOT NULL PRIMARY KEY,
  "Attribute_ID" int,
  "ValueAmount" int
);
CREATE TABLE "Verification" (
  "Verification_ID" int NOT NULL PRIMARY KEY,
  "Post_ID" int,
  "Verified_By" int
);
CREATE TABLE "New_Place_Data" (
  "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
  "Scenerio_ID" int,
  "Multi_Value_Name" nvarchar,
  "Multi_Value_Stats" integer
);
