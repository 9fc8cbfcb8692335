CREATE TABLE [Orders] (
    [OrderNo] int NOT NULL PRIMARY KEY,
    [OrderDate] datetime NOT NULL,
    [CustomerID] nvarchar(10) NOT NULL,
    [ShipTo_Name] nvarchar(60),
    [ShipTo_Str1] nvarchar(30),
    [ShipTo_Cntry] nvarchar(20),
    [ShipTo_zip] nvarchar(10),
    [ShipTo_City] nvarchar(25),
    [ShipTo_Phone] nvarchar(15)
);
