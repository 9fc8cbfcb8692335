INSERT INTO [Orders] VALUES
(2001, '2026-11-05', 'S200', 'Jan Berg', 'Ringstr. 10', 'DE', '80331', 'Munich', '089-1234'),
(2002, '2026-11-20', 'S201', 'Kim Holt', 'Kaiserweg 11', 'AT', '1010', 'Vienna', '01-5678'),
(2003, '2026-11-12', 'S202', 'Lea Frey', 'Seestr. 12', 'CH', '8001', 'Zurich', '044-9012');
