-- A company's own database, in MariaDB's dialect: it runs behind the SQL Server stand-in of stubs/.
-- A date range holds both its ends; salesitems.status is S sold, V void or H hold.
CREATE TABLE suppliers (
    suppcode VARCHAR(20) PRIMARY KEY,
    suppname VARCHAR(100) NOT NULL
);

CREATE TABLE items (
    itemcode VARCHAR(20) PRIMARY KEY,
    description VARCHAR(200) NOT NULL,
    suppcode VARCHAR(20) REFERENCES suppliers (suppcode),
    stock DECIMAL(12, 2) NOT NULL,
    reorderlevel DECIMAL(12, 2) NOT NULL
);

CREATE TABLE salesitems (
    id INT AUTO_INCREMENT PRIMARY KEY,
    saledate DATE NOT NULL,
    itemcode VARCHAR(20) NOT NULL REFERENCES items (itemcode),
    qty DECIMAL(12, 2) NOT NULL,
    amount DECIMAL(12, 2) NOT NULL,
    status CHAR(1) NOT NULL
);

DELIMITER //

CREATE PROCEDURE GetDashboardData(StartDate DATE, EndDate DATE)
BEGIN
    SELECT 200 AS Code, 'success' AS Message;
    SELECT IFNULL(SUM(s.amount), 0) AS TotalSales, IFNULL(SUM(s.qty), 0) AS TotalQuantity FROM salesitems s
    WHERE s.status = 'S' AND s.saledate BETWEEN StartDate AND EndDate;
    SELECT i.description AS ProductName, SUM(s.qty) AS Quantity, SUM(s.amount) AS Amount
    FROM salesitems s JOIN items i ON i.itemcode = s.itemcode
    WHERE s.status = 'S' AND s.saledate BETWEEN StartDate AND EndDate
    GROUP BY i.itemcode, i.description ORDER BY Amount DESC;
END //

CREATE PROCEDURE GetSalesData(StartDate DATE, EndDate DATE)
BEGIN
    SELECT 200 AS Code, 'success' AS Message;
    SELECT SUM(IF(s.status = 'S', s.amount, 0)) AS TotalSales, SUM(IF(s.status = 'V', s.amount, 0)) AS TotalVoid,
        SUM(IF(s.status = 'H', s.amount, 0)) AS TotalHold
    FROM salesitems s WHERE s.saledate BETWEEN StartDate AND EndDate;
END //

CREATE PROCEDURE GetReorderItems()
BEGIN
    SELECT p.suppcode, p.suppname FROM suppliers p
    WHERE EXISTS (SELECT 1 FROM items i WHERE i.suppcode = p.suppcode AND i.stock <= i.reorderlevel)
    ORDER BY p.suppcode;
    SELECT i.suppcode, i.itemcode, i.description, i.stock, i.reorderlevel FROM items i
    WHERE i.stock <= i.reorderlevel ORDER BY i.suppcode, i.itemcode;
END //

CREATE PROCEDURE GetVoidItems(StartDate DATE, EndDate DATE)
BEGIN
    SELECT s.saledate, s.itemcode, i.description, s.qty, s.amount, s.status
    FROM salesitems s JOIN items i ON i.itemcode = s.itemcode
    WHERE s.status IN ('V', 'H') AND s.saledate BETWEEN StartDate AND EndDate ORDER BY s.saledate, s.id;
    SELECT COUNT(*) FROM salesitems s WHERE s.status IN ('V', 'H') AND s.saledate BETWEEN StartDate AND EndDate;
END //

DELIMITER ;
