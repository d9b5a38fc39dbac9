-- The tables that Repository reads. One database may serve ConnectionString_User and ConnectionString_drug.
CREATE TABLE IF NOT EXISTS Users (
    Id int PRIMARY KEY,
    userName varchar(50) NOT NULL,
    password varchar(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS CompanyBase (
    Id int PRIMARY KEY,
    UserId int NOT NULL,
    StoreIfStore boolean NOT NULL,
    BuyIfStore boolean NOT NULL
);

CREATE TABLE IF NOT EXISTS Product (
    productId int PRIMARY KEY,
    GenericName varchar(100),
    proBrandName varchar(100),
    ProductVersion varchar(100),
    productModel varchar(100),
    InformationNum varchar(100),
    EnterprisesCompany varchar(100),
    RegisteredPerson varchar(100)
);

CREATE TABLE IF NOT EXISTS V_OrderDetail (
    OrderNo varchar(50) NOT NULL,
    productId int,
    productName varchar(100),
    Price decimal(18, 2) NOT NULL,
    No int NOT NULL,
    Carriage decimal(18, 2) NOT NULL,
    PayTypeName varchar(50),
    Status int NOT NULL,
    demandsEntId int NOT NULL,
    offerEntId int NOT NULL,
    offerEntName varchar(100),
    orderTime timestamp NOT NULL,
    addTime timestamp,
    FHDate timestamp,
    SignForTime timestamp
);
